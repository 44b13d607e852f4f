/*
 * Pooled effect that plays the "3x3vs4" clip once, either unrotated or turned -90 degrees about z
 * for the left-right form. free zeroes the rotation and returns the object to EffectController's
 * combo pool without touching scale.
 */
using UnityEngine;

public class EffectCombo34Behaviour : EffectBehaviour
{
	protected override void free()
    {
        base.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		if (this.HaveEventAction()){
			this.clearEventAction();
		}
        EffectController.Instance.returnEffectCombo34ToPool(this);
    }

    public void InitCombo34LeftRight()
    {
        if (!this.isInited)
        {
            this.Init();
        }
        base.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
        base.resetAnimation(false);
        base.setAnim("3x3vs4", false, 0f);
    }

    public void InitCombo34TopDown()
    {
        if (!this.isInited)
        {
            this.Init();
        }
        base.resetAnimation(false);
        base.setAnim("3x3vs4", false, 0f);
    }
}
