/*
 * Shows an in-game loading screen with a random background and a running cat using a random skin
 * and run animation, then hands off to a screenshot fade after a minimum delay. Awake picks the
 * background. ShowLoadingAnimIngame starts the animation, the music and the load coroutine, whose
 * screenshot callback enables the fade texture and deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class LoadingInGame : MonoBehaviour
{

    public GameObject[] backgroundArr;

    public SkeletonAnimation meow;

    float mintime = 1f;

    private void Awake()
    {
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to Length
        // - 1 can be picked.
        GameObject bg = backgroundArr[Random.Range(0, backgroundArr.Length)];
        bg.SetActive(true);
        bg.transform.localPosition = Vector3.zero;
        transform.localScale  *= GameModel.Instance.GlobalScale; 
    }

    private void Start()
    {
	    
    }

    public void ShowLoadingAnimIngame()
    {
        string[] skins = GameModel.Instance.allCats;
        string[] anim = GameModel.Instance.CatRunAnim;

        meow.SetAnimation(anim[Random.Range(0, anim.Length)], true);
        meow.skeleton.SetSkin(skins[Random.Range(0, skins.Length)]);

        Singleton<SoundController>.Instance.playBackgroundMusic(71, false);

        StartCoroutine(load()); 
    }

    IEnumerator load()
    {
        yield return new WaitForSeconds(mintime);

        MonoSingleton<AppManager>.Instance.TakeScreenshotWithReadPixel(result =>
        {
            MonoSingleton<AppManager>.Instance.EnableFadeTexture(result);
            MonoSingleton<AppManager>.Instance.FadeTextureActive();
            gameObject.SetActive(false);
        }, 1f);
    }
}
