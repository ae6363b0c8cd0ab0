/*
 * A bone-update delegate, three events of that type for local, world and complete updates, plus
 * Skeleton access and LateUpdate.
 */
namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);

	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		Skeleton Skeleton { get; }
		void LateUpdate ();
	}
}
