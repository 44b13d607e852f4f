// Stand-in for DOTween (DG.Tweening.ShortcutExtensions, ShortcutExtensions43, ShortcutExtensions46): the tween
// shortcuts the game calls on transforms, rect transforms, sprite renderers and canvas groups, and DOKill.
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// Unlike DOTween, whose move and anchor shortcuts take an optional snapping flag that
		/// rounds the values to whole numbers, none of the shortcuts in this stub take one, so
		/// their values are never snapped.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.position, x => target.position = x, endValue, duration, AxisConstraint.None);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.position, x => target.position = x, new Vector3(endValue, 0, 0), duration, AxisConstraint.X);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.position, x => target.position = x, new Vector3(0, endValue, 0), duration, AxisConstraint.Y);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, AxisConstraint.None);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0, 0), duration, AxisConstraint.X);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.localPosition, x => target.localPosition = x, new Vector3(0, endValue, 0), duration, AxisConstraint.Y);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.localScale, x => target.localScale = x, endValue, duration, AxisConstraint.None);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.localScale, x => target.localScale = x, new Vector3(endValue, endValue, endValue), duration, AxisConstraint.None);
		}

		// Kills every live tween whose target is this component; with complete they first jump to their end.
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}

	public static class ShortcutExtensions43
	{
		public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.color, x => target.color = x, endValue, duration, false);
		}

		public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.color, x => target.color = x, new Color(0, 0, 0, endValue), duration, true);
		}
	}

	public static class ShortcutExtensions46
	{
		public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.alpha, x => target.alpha = x, endValue, duration);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, AxisConstraint.None);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(endValue, 0), duration, AxisConstraint.X);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			return TweenPlugins.To(target, () => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(0, endValue), duration, AxisConstraint.Y);
		}
	}

	// The value plugins: floats, vectors (optionally one axis only, the others left as the target has them) and
	// colors (optionally alpha only).
	static class TweenPlugins
	{
		internal static TweenerCore<Vector3, Vector3, VectorOptions> To(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter,
			Vector3 endValue, float duration, AxisConstraint axis)
		{
			VectorOptions options = new VectorOptions { axisConstraint = axis };
			return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, options,
				v => v, EvaluateVector3), target);
		}

		internal static TweenerCore<Vector2, Vector2, VectorOptions> To(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter,
			Vector2 endValue, float duration, AxisConstraint axis)
		{
			VectorOptions options = new VectorOptions { axisConstraint = axis };
			return DOTween.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, options,
				v => v, EvaluateVector2), target);
		}

		internal static TweenerCore<Color, Color, ColorOptions> To(object target, DOGetter<Color> getter, DOSetter<Color> setter,
			Color endValue, float duration, bool alphaOnly)
		{
			ColorOptions options = new ColorOptions { alphaOnly = alphaOnly };
			return DOTween.Add(new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, options,
				c => c, EvaluateColor), target);
		}

		internal static TweenerCore<float, float, FloatOptions> To(object target, DOGetter<float> getter, DOSetter<float> setter,
			float endValue, float duration)
		{
			return DOTween.Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, new FloatOptions(),
				v => v, (current, start, end, e, options) => start + (end - start) * e), target);
		}

		static Vector3 EvaluateVector3(Vector3 current, Vector3 start, Vector3 end, float e, VectorOptions options)
		{
			Vector3 value = start + (end - start) * e;
			switch (options.axisConstraint) {
			case AxisConstraint.X: current.x = value.x; return current;
			case AxisConstraint.Y: current.y = value.y; return current;
			case AxisConstraint.Z: current.z = value.z; return current;
			default: return value;
			}
		}

		static Vector2 EvaluateVector2(Vector2 current, Vector2 start, Vector2 end, float e, VectorOptions options)
		{
			Vector2 value = start + (end - start) * e;
			switch (options.axisConstraint) {
			case AxisConstraint.X: current.x = value.x; return current;
			case AxisConstraint.Y: current.y = value.y; return current;
			default: return value;
			}
		}

		static Color EvaluateColor(Color current, Color start, Color end, float e, ColorOptions options)
		{
			if (options.alphaOnly) {
				current.a = start.a + (end.a - start.a) * e;
				return current;
			}
			return start + (end - start) * e;
		}
	}
}
