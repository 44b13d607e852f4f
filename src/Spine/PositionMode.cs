/*
 * Whether a Spine path position is a fixed value or a percentage.
 */
namespace Spine {
	public enum PositionMode {
		Fixed, Percent
	}
}
