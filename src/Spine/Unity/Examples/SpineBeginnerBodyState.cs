/*
 * The three body states of the beginner example: idle, running and jumping.
 */
namespace Spine.Unity.Examples {
	public enum SpineBeginnerBodyState {
		Idle, Running, Jumping
	}
}
