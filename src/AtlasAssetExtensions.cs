using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Cuts sprites for UI images out of the regions of a Spine atlas.
/// </summary>
public static class AtlasAssetExtensions
{
	/// <summary>
	/// The sprite of the region with this name, or null when the atlas has none. scale 1 gives 100
	/// texture pixels per world unit.
	/// </summary>
	public static SpriteHelper GenerateSprite(this AtlasAsset atlasAsset, string name, float scale)
	{
		AtlasRegion region = atlasAsset.GetAtlas().FindRegion(name);
		if (region == null)
		{
			return null;
		}
		Material material = region.page.rendererObject as Material;
		Texture2D texture = material != null ? material.mainTexture as Texture2D : null;
		if (texture == null)
		{
			return null;
		}
		// A rotated region is stored with its width and height swapped. Atlas y runs down from the
		// top of the page, texture y up from the bottom.
		int width = region.rotate ? region.height : region.width;
		int height = region.rotate ? region.width : region.height;
		Rect rect = new Rect(region.x, region.page.height - region.y - height, width, height);
		Sprite sprite = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f), 100f / scale);
		sprite.name = name;
		return new SpriteHelper(sprite, region.rotate);
	}
}
