/*
 * Power-up effect that plays a chosen animation and skin at a scaled size, and destroys its
 * GameObject when freed.
 */
using UnityEngine;

public class EffectPowerUpBehaviour : EffectBehaviour
{
    protected override void free()
    {
        Destroy(gameObject);
    }
    public void InitNew(string anim, string skin, float scalemultiply)
    {
        Init();
        transform.localScale *= scalemultiply;
        resetAnimation();
        setAnim(anim, false);
        setSkin(skin);
    }
}
