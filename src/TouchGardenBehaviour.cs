/*
 * Shows a touch effect where the garden was tapped: a pooled Spine animation is placed at the
 * touch point, sorted by its height, and plays a normal or, with a 15 percent chance, a special
 * version whose animation names are built from the garden id. Normal effects go back to the pool
 * when their animation completes; special ones play an appear animation, idle for
 * durationForSpecial seconds in a coroutine, then play a disappear animation that returns them.
 * Two scenes force the id to Summer, and some ids also play a sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TouchGardenBehaviour : Singleton<TouchGardenBehaviour> {
    public string gardenId;
    bool isSpecial = false;
    float durationForSpecial = 15;

    public void OnTouch (string id) {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "State_Simulation_WonderLand" ||
            UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "State_FriendZone3") {
            id = "Summer";
        }
        Vector3 temp;
        // The first touch is used when there is one; otherwise the mouse position is used.
        if (Input.touchCount > 0)
            temp = Input.GetTouch (0).position;
        else
            temp = Input.mousePosition;
        temp = Camera.main.ScreenToWorldPoint (temp);
        GameObject touchEffect = EffectPool.Instance.getFromPool (EffectPool.effectsIndex.touch);
        touchEffect.SetActive (true);
        // The z is taken from this object, so the effect sits on the garden's plane rather than
        // the camera's.
        touchEffect.transform.position = new Vector3 (temp.x, temp.y, transform.position.z);
        SpineAnimationBehaviour spine = touchEffect.GetComponent<SpineAnimationBehaviour> ();
        spine.Init ();
        if (spine == null)
            return;
        spine.changeSortingOrder (GetSortingOrderByY (temp.y));
        // The integer Random.Range excludes 100, so the values 0 to 14 give a special effect: 15
        // chances in 100.
        int percent = Random.Range (0, 100);
        if (percent < 15) {
            isSpecial = true;
        } else {
            isSpecial = false;
        }

        if (isSpecial) {
            if (id == "Summer") {
                spine.changeSortingOrder (-1);
            }
            spine.resetAnimation (true);
            spine.setAnim ("Touch_" + id + "_Special_Appear", false);
            // The idle animation is queued on track 0 behind the appear animation with a delay of
            // 1 and loops until the coroutine replaces it.
            spine.skeletonAnimation.state.AddAnimation (0, "Touch_" + id + "_Special_Idle", true, 1);
            StartCoroutine (SpecialTouchItemProgress (spine, touchEffect, id));
        } else {
            spine.resetAnimation (true);
            spine.setAnim ("Touch_" + id + "_Normal", false);
            // The callback returns the effect to the pool and clears itself so it runs only for
            // this animation.
            spine.onCompleteAnim = delegate {
                EffectPool.Instance.returnToPool (touchEffect, EffectPool.effectsIndex.touch);
                spine.onCompleteAnim = null;
            };
        }
        if (id == "Summer") {
            SoundController.Instance.playSound (67);
        } else if (id == "Fall") {
            SoundController.Instance.playSound (68);
        } else if (id == "Winter") {
            SoundController.Instance.playSound (69);
        } else if (id == "Galaxy") {
            SoundController.Instance.playSound (62);
        } else if (id == "Candy") {
            SoundController.Instance.playSound (14);
        }

    }

    /// <summary>
    /// Lower touches get higher orders and draw in front: with a y scale of 1, posY 0 gives (10 -
    /// (0 - 2)) * 100 = 1200 and posY 1 gives 1100.
    /// </summary>
    public int GetSortingOrderByY (float posY) {
        return (int) ((10f - (posY - transform.localScale.y * 2)) * 100f);
    }

    /// <summary>
    /// Waits durationForSpecial seconds, then plays the disappear animation and returns the effect
    /// to the pool when it completes, clearing the callback afterwards.
    /// </summary>
    IEnumerator SpecialTouchItemProgress (SpineAnimationBehaviour spine, GameObject go, string id) {
        yield return new WaitForSeconds (durationForSpecial);
        spine.resetAnimation (true);
        spine.setAnim ("Touch_" + id + "_Special_Disappear", false);
        spine.onCompleteAnim = delegate {
            EffectPool.Instance.returnToPool (go, EffectPool.effectsIndex.touch);
            spine.onCompleteAnim = null;
        };

    }
}
