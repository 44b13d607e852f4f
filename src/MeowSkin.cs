/// <summary>
/// Cat skins enum.
/// This enum determines all the cat and their clothes names.
/// </summary>

public enum MeowSkin
{
    Rabbit = -2 , 
	None = -1,
	Pug = 0,
	/// <summary>
	/// Later members count up by one from here (NeonCat is 41), so inserting one shifts every value
	/// after it.
	/// </summary>
	AmericanBobtail = 1,
	Balinese,
	Bengal,
	Bombay,
	Cymric,
	Egyptian,
	Exotic,
	MaineCoon,
	Manx,
	Munchkin,
	Nebelung,
	Norwegian,
	Pallas,
	RagaMuffin,
	Russianblue,
	SandCat,
	SerkirkRex,
	SnowShoe,
	Somali,
	Sphynx,
	Tonkinese,
	TurkishAngora,
	TurkishVan,
	TwoFace,
	Galaxy,
	Candy,
	Birman,
	Siberian,
	Singapura,
	Lambkin,
	OjosAzules,
	OciCat,
	Burmese,
	GreenCat,
    Burmilla,
	Easter,
	AmericanShorthair,
	Napoleon,
	Persian,
	DevonRex,
	NeonCat,
}
