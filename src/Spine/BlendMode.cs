/*
 * Blend modes Spine data can name: normal, additive, multiply and screen.
 */
namespace Spine {
	public enum BlendMode {
	    normal, additive, multiply, screen
	}
}
