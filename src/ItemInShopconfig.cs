/// <summary>
/// One entry of a shop panel: the shop item row it shows.
/// </summary>
public class ItemInShopconfig
{
    public ShopItemProperty itemCalled;

    public ItemInShopconfig(ShopItemProperty item)
    {
        itemCalled = item;
    }
}
