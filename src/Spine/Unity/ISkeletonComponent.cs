/*
 * Contract for a component exposing its skeleton data asset and skeleton, both read-only.
 */
namespace Spine.Unity {
		public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}
}
