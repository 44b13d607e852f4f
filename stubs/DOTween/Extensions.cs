// Stand-in for DOTween (DG.Tweening.TweenSettingsExtensions, TweenExtensions): the settings and queries the game uses.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t == null || !t.active) return t;
			t.easeType = ease;
			// The Flash ease reads the overshoot as a whole number of flashes (1 by default: straight to the end).
			if (ease == Ease.Flash)
				t.easeOvershootOrAmplitude = (int)t.easeOvershootOrAmplitude;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t == null || !t.active) return t;
			t.onComplete = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t == null || !t.active) return t;
			t.onUpdate = action;
			return t;
		}
	}

	public static class TweenExtensions
	{
		// False for a killed tween, as DOTween answers for an invalid one.
		public static bool IsComplete(this Tween t)
		{
			return t != null && t.active && t.isComplete;
		}
	}
}
