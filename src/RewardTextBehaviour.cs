/*
 * Plays a Spine praise caption chosen by chain length and hides its object once the clip ends.
 */
using UnityEngine;

public class RewardTextBehaviour : SpineAnimationBehaviour
{

    public void show(int chaincount)
    {
		this.gameObject.SetActive (true);
		resetAnimation (true);
        // Chains below 5 get the first caption, 5 or 6 get the second, and 7 or more get the
        // third, so a chain of 6 shows RewardText_Talent.
        if (chaincount < 5)
        {
            setAnim("RewardText_Ameowzing");
        }
        else if (chaincount < 7)
        {
            setAnim("RewardText_Talent");
        }
        else
        {
            setAnim("RewardText_Purrfect");
        }
    }

    public void hide()
    {
		this.gameObject.SetActive (false);
    }

    // Update is called once per frame
    void Update()
    {
        if (IsEndOfAnimation())
        {
            hide();
        }
    }
}
