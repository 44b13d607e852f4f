/*
 * Texture wrap modes an atlas page can name: mirrored repeat, clamp, repeat.
 */
namespace Spine {
	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}
}
