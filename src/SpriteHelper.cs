using UnityEngine;

/// <summary>
/// A sprite cut from a Spine atlas region, with whether the region was packed turned a quarter
/// (the sprite then shows sideways and the caller turns its image back).
/// </summary>
public class SpriteHelper
{
	public Sprite sprite;
	public bool rotate;

	public SpriteHelper(Sprite sprite, bool rotate)
	{
		this.sprite = sprite;
		this.rotate = rotate;
	}
}
