/// <summary>
/// Kinds of new inventory entries, as counted by GameModel.AddNewItemToInventory; a stored cloth
/// reward counts as one new item.
/// </summary>
public enum InventoryItemType
{
	ClothNeftis = 1
}
