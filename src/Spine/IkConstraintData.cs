/*
 * Enums for position mode, spacing mode and rotate mode choices.
 */
namespace Spine {

public enum PositionMode {
	Fixed, Percent
}

public enum SpacingMode {
	Length, Fixed, Percent
}

public enum RotateMode {
	Tangent, Chain, ChainScale
}
}
