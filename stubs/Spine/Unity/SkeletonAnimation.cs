// Stand-in for spine-unity (Spine.Unity.SkeletonAnimation): a SkeletonRenderer whose AnimationState is driven by
// the engine's frame clock.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : SkeletonRenderer
	{
		[System.NonSerialized] public AnimationState state;
		public bool loop;
		public float timeScale = 1;
		[SerializeField] protected string _animationName;

		// The animation on track 0, or null when it is empty; setting it plays the animation (with loop).
		public string AnimationName {
			get {
				if (!valid) return null;
				TrackEntry entry = state.GetCurrent(0);
				return entry == null ? null : entry.Animation.Name;
			}
			set {
				if (_animationName == value) return;
				_animationName = value;
				if (!valid) return;
				if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
				else state.SetAnimation(0, value, loop);
			}
		}

		// Rebuilds the skeleton and makes a new AnimationState (the old one's listeners stay on it), then sets the
		// animation last named again.
		public override void Initialize(bool overwrite)
		{
			if (valid && !overwrite) return;
			base.Initialize(overwrite);
			AnimationStateData stateData = skeletonDataAsset != null
				? skeletonDataAsset.GetAnimationStateData()
				: new AnimationStateData(skeleton.Data);
			state = new AnimationState(stateData);
			if (!string.IsNullOrEmpty(_animationName)) {
				state.SetAnimation(0, _animationName, loop);
				Update(0);
			}
		}

		// Plays the animation on track 0 with this loop, restarting it when it is already the one playing.
		public void SetAnimation(string animationName, bool loop)
		{
			Initialize(false);
			this.loop = loop;
			_animationName = animationName;
			state.SetAnimation(0, animationName, loop);
		}

		public virtual void Update()
		{
			Update(Time.deltaTime);
		}

		public virtual void Update(float deltaTime)
		{
			if (!valid) return;
			deltaTime *= timeScale;
			state.Update(deltaTime);
			state.Apply(skeleton);
		}
	}
}
