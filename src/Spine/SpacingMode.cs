/*
 * How Spine spaces items along a path: by length, fixed, percent.
 */
namespace Spine {
	public enum SpacingMode {
		Length, Fixed, Percent
	}
}
