using System;
using UnityEngine;

/// <summary>
/// A square effect that turns to a random angle each time it is used, and resets the rotation
/// before returning to the pool.
/// </summary>
public class EffectSquareBehaviour : EffectBehaviour
{
	protected override void free()
    {
		base.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		if (this.HaveEventAction()){
			this.clearEventAction();
		}
        // base.free also clears event actions, so they are checked twice.
        base.free();
    }

    public override void InitNew(string anim, float scalemultiply)
    {
        base.InitNew(anim, scalemultiply);
        base.transform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f));
    }
}
