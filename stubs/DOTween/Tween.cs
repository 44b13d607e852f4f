// Stand-in for DOTween (DG.Tweening): Tween, Tweener and TweenerCore, stepped over the engine's frame clock.
using System;
using UnityEngine;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
	public abstract class Tween
	{
		public object target;
		public TweenCallback onUpdate;
		public TweenCallback onComplete;

		internal Ease easeType = DOTween.defaultEaseType;
		internal float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
		internal float easePeriod = DOTween.defaultEasePeriod;
		internal bool autoKill = DOTween.defaultAutoKill;
		internal float duration;
		internal float elapsed;
		internal bool active = true;
		internal bool isComplete;
		internal bool startupDone;

		// Reads the start value from the target; runs on the tween's first step, as DOTween does.
		internal abstract void Startup();
		// Sets the target to the value at eased progress (0 = start, 1 = end).
		internal abstract void Apply(float easedProgress);

		internal void Step(float deltaTime)
		{
			if (!startupDone) {
				Startup();
				startupDone = true;
			}
			elapsed += deltaTime;
			if (elapsed >= duration) {
				elapsed = duration;
				isComplete = true;
			}
			Apply(EaseManager.Evaluate(easeType, elapsed, duration, easeOvershootOrAmplitude, easePeriod));
			if (onUpdate != null) Invoke(onUpdate);
			if (!active) return;
			if (isComplete) {
				if (onComplete != null) Invoke(onComplete);
				if (autoKill) active = false;
			}
		}

		// Jumps to the end value and raises OnComplete (used by Kill with complete = true).
		internal void Complete()
		{
			if (isComplete) return;
			Step(duration - elapsed);
		}

		// As DOTween's safe mode: an error inside a tween callback is reported and the tweens go on.
		static void Invoke(TweenCallback callback)
		{
			try {
				callback();
			} catch (Exception e) {
				Debug.LogWarning("An error inside a tween callback was silently taken care of > " + e.Message + "\n\n" + e.StackTrace + "\n\n");
			}
		}
	}

	public abstract class Tweener : Tween
	{
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		public T2 startValue;
		public T2 endValue;
		public TPlugOptions plugOptions;
		public DOGetter<T1> getter;
		public DOSetter<T1> setter;

		// The value at eased progress, from the current value (for constrained axes), start, end and options.
		readonly Func<T1, T2, T2, float, TPlugOptions, T1> evaluate;
		readonly Func<T1, T2> toPlugValue;

		internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, TPlugOptions options,
			Func<T1, T2> toPlugValue, Func<T1, T2, T2, float, TPlugOptions, T1> evaluate)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.plugOptions = options;
			this.toPlugValue = toPlugValue;
			this.evaluate = evaluate;
		}

		internal override void Startup()
		{
			startValue = toPlugValue(getter());
		}

		internal override void Apply(float easedProgress)
		{
			setter(evaluate(getter(), startValue, endValue, easedProgress, plugOptions));
		}
	}
}
