using UnityEngine;

/// <summary>
/// Builds the icon object of a shop item (cloth, wing...) from the sprite atlases, through
/// LoadSpriteFromSpriteHelper.
/// </summary>
public class LoadSprite : Singleton<LoadSprite>
{
	/// <summary>
	/// A new image object showing the item, or null when the item type has no image.
	/// </summary>
	public GameObject LoadItem(string id, string type)
	{
		return Singleton<LoadSpriteFromSpriteHelper>.Instance.GenerateImage(id, type);
	}
}
