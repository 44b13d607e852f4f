/// <summary>
/// Rarity of a cat, with the numbers of ShopItemRare (1 to 3) so a shop item's Rare casts to it.
/// The lower-cased name is the cat prefab folder (prefabs/ai/meow/common/...).
/// </summary>
public enum MeowRate
{
	COMMON = 1,
	RARE = 2,
	LEGENDARY = 3
}
