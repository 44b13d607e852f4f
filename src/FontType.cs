/// <summary>
/// Fonts the texts ask FontManager for; the name is also the font's file name under Resources/Fonts.
/// </summary>
public enum FontType
{
	ChaleOne
}
