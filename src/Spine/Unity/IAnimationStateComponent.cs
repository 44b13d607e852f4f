/*
 * Exposes a component's Spine AnimationState through one read-only property.
 */
namespace Spine.Unity {
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
