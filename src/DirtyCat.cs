using UnityEngine;

/// <summary>
/// The dirt on a cat (the pooled dirtyCat effect the cat wears while it is dirty). Its animation
/// calls BegForClean through DirtyCatAnimationEvent: a dirty cat that is not busy begs for a bath.
/// </summary>
public class DirtyCat : MonoBehaviour
{
	[HideInInspector]
	public MeowBehaviour meow;

	public void BegForClean()
	{
		if (meow != null && meow.IsDirtyTime && meow.meowState == MeowState.Dirty)
		{
			meow.ShowEffect(EffectPool.effectsIndex.beg, 1.5f);
		}
	}
}
