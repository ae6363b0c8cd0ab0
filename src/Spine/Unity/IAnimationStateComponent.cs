/*
 * Contract for a component that exposes its AnimationState read-only.
 */
namespace Spine.Unity {
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
