using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One toy of the toy shop: its picture and price; buying opens the shop's detail panel on it.
/// </summary>
public class Item_Slot : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private Button buy;
    [SerializeField] private Text price;
    [SerializeField] private Image icon;

    private ItemProperties item;

    /// <summary>
    /// imagePath is the Resources path of the toy's picture.
    /// </summary>
    public void Init(ItemProperties item, string imagePath)
    {
        this.item = item;
        // Below the toy's level the price gives way to the level lock, as in the cloth shop.
        price.text = PlayerData.Current.Level >= item.Level ? item.Cost.ToString() : "Lv." + item.Level;
        buy.interactable = PlayerData.Current.Level >= item.Level;
        icon.sprite = Resources.Load<Sprite>(imagePath);
        buy.onClick.AddListener(DoBuyItem);
    }

    private void DoBuyItem()
    {
        ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Toy, item.ID, item.Cost,
            item.Currency == EnumCurrency.Gold ? ShopDetails.Currency.Coins : ShopDetails.Currency.Gems, icon.sprite, item.Name);
    }
}
