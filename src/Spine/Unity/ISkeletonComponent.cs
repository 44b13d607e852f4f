/*
 * Exposes a component's skeleton data asset and its Skeleton, both read-only.
 */
namespace Spine.Unity {
	public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}
}
