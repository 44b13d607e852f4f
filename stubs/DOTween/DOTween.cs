// Stand-in for DOTween (DG.Tweening.DOTween and DG.Tweening.Core.DOTweenComponent): the defaults, the live tweens,
// kill by target, and the hidden runner object whose Update steps every live tween each frame.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Ease defaultEaseType = Ease.OutQuad;
		public static float defaultEaseOvershootOrAmplitude = 1.70158f;
		public static float defaultEasePeriod = 0;
		public static bool defaultAutoKill = true;

		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent runner;

		// Kills the live tweens whose target (or id) is targetOrId; with complete they first jump to their end.
		public static int Kill(object targetOrId, bool complete = false)
		{
			int count = 0;
			foreach (Tween t in tweens.ToArray()) {
				if (!t.active || !Equals(t.target, targetOrId)) continue;
				if (complete) t.Complete();
				t.active = false;
				count++;
			}
			tweens.RemoveAll(t => !t.active);
			return count;
		}

		internal static T Add<T>(T tween, object target) where T : Tween
		{
			if (runner == null) {
				// A runner that was destroyed went with the world its tweens belonged to (an engine reset).
				if (!ReferenceEquals(runner, null)) tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				runner = go.AddComponent<DOTweenComponent>();
				Object.DontDestroyOnLoad(go);
			}
			tween.target = target;
			tweens.Add(tween);
			return tween;
		}

		internal static void Update(float deltaTime)
		{
			foreach (Tween t in tweens.ToArray()) {
				if (!t.active) continue;
				// A tween whose target was destroyed is killed, as DOTween's safe mode does.
				Object unityTarget = t.target as Object;
				if (!ReferenceEquals(unityTarget, null) && unityTarget == null) {
					t.active = false;
					continue;
				}
				t.Step(deltaTime);
			}
			tweens.RemoveAll(t => !t.active);
		}
	}
}

namespace DG.Tweening.Core
{
	public class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}
}
