/*
 * Plays a pooled one-shot Spine effect. InitNew multiplies the scale and plays the clip once, and
 * Update calls free when the clip ends. free restores the scale captured at first init and hands
 * the object back to EffectController's pool, so multipliers do not compound across reuses.
 */
using UnityEngine;

public class EffectBehaviour : SpineAnimationBehaviour
{
    protected Vector3 mOriginalScale;

    public virtual void Awake()
    {
        this.Init();
        this.mOriginalScale = base.transform.localScale;
    }

    protected virtual void free()
    {
        if (this.HaveEventAction())
        {
            this.clearEventAction();
        }
        base.transform.localScale = this.mOriginalScale;
        EffectController.Instance.returnEffectToPool(this);
    }

    public virtual void InitNew(string anim, float scalemultiply)
    {
        if (!this.isInited)
        {
            this.Init();
            this.mOriginalScale = base.transform.localScale;
        }
        base.transform.localScale *= scalemultiply;
        base.resetAnimation(false);
        base.setAnim(anim, false, 0f);
    }

    protected virtual void Update()
    {
        if (base.IsEndOfAnimation())
        {
            this.free();
        }
    }
}
