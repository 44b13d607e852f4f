using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the fonts of the texts, loaded once from Resources/Fonts by the font type's name.
/// </summary>
public class FontManager : Singleton<FontManager>
{
	private readonly Dictionary<FontType, Font> fonts = new Dictionary<FontType, Font>();

	public Font GetFont(FontType type)
	{
		Font font;
		if (!fonts.TryGetValue(type, out font) || font == null)
		{
			font = Resources.Load<Font>("Fonts/" + type);
			fonts[type] = font;
		}
		return font;
	}
}
