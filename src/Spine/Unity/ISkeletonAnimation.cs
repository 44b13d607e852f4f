/*
 * Contract for an animated Spine skeleton component: three bone-update events whose handlers
 * receive the component, a LateUpdate hook and the Skeleton.
 */
namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animatedSkeletonComponent);

	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		void LateUpdate();
		Skeleton Skeleton { get; }
	}
}
