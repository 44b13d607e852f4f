/*
 * Shows one clothing item on sale. InitItem picks a price in coins, or in diamonds for items above
 * the player's level, then subtracts the sale percentage and places a loaded icon under
 * UIIconItems. DoBuy sends the sale price, the full price and the icon to ShopManager's detail
 * view. SetImage scales an object so that its largest renderer size fits maxSize.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaleOFFItems : MonoBehaviour
{
    [Header("Setting")]
    public Text UIPrice;
    public Image UIIconCurrency;
    public Image UIIconItems;

    [Header("Sprite")]
    public Sprite UISpriteCoin;
    public Sprite UISpriteDiamonds;

    private ClothShopItem items;
    protected int cost;
    protected int valueSale;
    private bool IsCoin;

    protected GameObject IconList;
    protected Vector3 localScaleItem;
    public void InitItem(ClothShopItem item, int percenSale)
    {
        // Removes the icon from an earlier InitItem so icons do not stack on reuse.
        if (IconList != null)
        {
            Destroy(IconList);
        }
        items = item;
        if (item.mUnlockLevel > PlayerData.Current.Level)
        {
            // A locked item costs its level's diamond price plus 10 for each rate step above 1.
            // For example, a level price of 20 with mRate 3 gives 40.
            cost = GameModel.Instance.diamondCostByLevel[item.mUnlockLevel] + ((int)item.mRate - 1) * 10;
            UIIconCurrency.sprite = UISpriteDiamonds;
            IsCoin = false;
        }
        else
        {
            cost = item.mCost;
            UIIconCurrency.sprite = UISpriteCoin;
            IsCoin = true;
        }
        // Integer math truncates the discount: cost 95 at 10% gives 95 - 9 = 86.
        valueSale = cost - (cost * percenSale / 100);

        GameObject myItem = Singleton<LoadSprite>.Instance.LoadItem(items.mID, items.mType);
        if (myItem != null)
        {
            // Clears the image's own sprite so only the child icon shows.
            UIIconItems.sprite = null;
            myItem.transform.SetParent(UIIconItems.transform);
            myItem.transform.localScale = Vector3.one;
            myItem.transform.localPosition = Vector3.zero;
            myItem.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 250);
            IconList = myItem;
        }

        UIPrice.text = valueSale.ToString();
    }
    public void DoBuy()
    {
        ShopManager.Instance.itemsClothes = items;
        string iName = string.Empty;
        try
        {
            // Looks up the key "Shop<type>.<id>". If the lookup throws or returns empty, the
            // item's own name is used.
            iName = SmartLocalization.LanguageManager.Instance.GetTextValue(string.Format("Shop{0}.{1}", items.mType, items.mID));
        }
        catch
        {
            iName = items.mName;
        }
        if (string.IsNullOrEmpty(iName))
        {
            iName = items.mName;
        }
        // The full cost goes last, beside the sale price. IconList is null if LoadItem returned
        // nothing.
        ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Clothes, items.mID, valueSale, IsCoin ? ShopDetails.Currency.Coins : ShopDetails.Currency.Gems, IconList, iName, true, cost);
    }

    public void SetImage(GameObject go, float maxSize = 2f, float maxWingSize = 2f)
    {
        float a = 1f;
        // With several children, the largest width or height among their renderers is used;
        // otherwise the object's own renderer is used. a starts at 1.
        if (go.transform.childCount > 1)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Renderer F = go.transform.GetChild(i).GetComponent<Renderer>();
                if (a < F.bounds.size.x)
                    a = F.bounds.size.x;
                if (a < F.bounds.size.y)
                    a = F.bounds.size.y;
            }
        }
        else
        {
            Renderer F = go.transform.GetComponent<Renderer>();

            if (a < F.bounds.size.x)
                a = F.bounds.size.x;
            if (a < F.bounds.size.y)
                a = F.bounds.size.y;
        }


        // The scale factor is maxSize divided by the largest size, so 2 / 4 = 0.5. Because a is at
        // least 1, the factor never exceeds maxSize.
        float offsetscress = maxSize / a;
        go.transform.localScale = go.transform.localScale * offsetscress;
        localScaleItem = go.transform.localScale;
    }
}
