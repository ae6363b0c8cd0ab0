/*
 * Defines the mix direction and mix pose options as two plain enums.
 */
namespace Spine {
	public enum MixDirection { In, Out }

	public enum MixPose { Setup, Current, CurrentLayered }
}
