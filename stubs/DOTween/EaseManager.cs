// Stand-in for DOTween (DG.Tweening.Core.Easing.EaseManager): the formulas of the eases the game names.
using System;

namespace DG.Tweening.Core.Easing
{
	public static class EaseManager
	{
		// Eased progress (0 at the start, 1 at the end; Back eases overshoot) after time of duration.
		public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude, float period)
		{
			if (duration <= 0) return 1;
			float t = time / duration;
			float s = overshootOrAmplitude;
			switch (easeType) {
			case Ease.Linear: return t;
			case Ease.OutQuad: return -t * (t - 2);
			case Ease.InOutQuart: t *= 2; if (t < 1) return 0.5f * t * t * t * t; t -= 2; return -0.5f * (t * t * t * t - 2);
			case Ease.InBack: return t * t * ((s + 1) * t - s);
			case Ease.OutBack: t--; return t * t * ((s + 1) * t + s) + 1;
			case Ease.Flash: return Flash(time, duration, overshootOrAmplitude, period);
			default: throw new ArgumentOutOfRangeException("easeType", easeType, "Unknown ease");
			}
		}

		// overshootOrAmplitude whole flashes, each going from start to end or back: an odd number ends on the end
		// value. A period other than 0 weights the flashes, which the game never asks for.
		static float Flash(float time, float duration, float overshootOrAmplitude, float period)
		{
			int stepIndex = (int)Math.Ceiling(time / duration * overshootOrAmplitude);
			float stepDuration = duration / overshootOrAmplitude;
			time -= stepDuration * (stepIndex - 1);
			float dir = stepIndex % 2 != 0 ? 1 : -1;
			if (dir < 0) time -= stepDuration;
			float res = time * dir / stepDuration;
			return res > 1 ? 1 : res;
		}
	}
}
