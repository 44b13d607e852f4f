/*
 * Shows one cat shop slot. Init copies the avatar's sprite, reads the featured-shop entry for the
 * slot's rarity to get the cost, and takes a name from the avatar. The buy button sends that name,
 * the cost, coins and the sprite to ShopManager's detail view.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatSlot : MonoBehaviour
{
    [Header("UI")]
    [SerializeField]
    private Button buy;
    [SerializeField]
    private Text price;
    [SerializeField]
    private Image catIcon;
    [SerializeField]
    private TypeCats typeCatSlot;

    public enum TypeCats
    {
        common = 1,
        rare,
        legend,
    }
    protected int cost;
    protected bool IsReadyToBuy;
    private ShopItemProperty items;
    protected string catName;

    public void Init(Image catAvatar)
    {
        // catAvatar must not be null, because its sprite is read here.
        catIcon.sprite = catAvatar.sprite;
        switch (typeCatSlot)
        {
            case TypeCats.common:
                items = GameModel.Instance.GetItemFeatureShop("meow_common");
                break;
            case TypeCats.legend:
                items = GameModel.Instance.GetItemFeatureShop("meow_legend");
                break;
            case TypeCats.rare:
                items = GameModel.Instance.GetItemFeatureShop("meow_rare");
                break;
            default:
                break;
        }

        cost = 0;
        // A Rare value of 1, 2 or 3 takes items.Cost. Any other value leaves the cost at 0.
        switch (items.Rare)
        {
            case 1: cost = items.Cost;
                break;
            case 2: cost = items.Cost;
                break;
            case 3: cost = items.Cost;
                break;
        }

        price.text = cost.ToString();
        catName = GameUtils.GetBreedCatChineseName(catAvatar.name);
    }

    void Start()
    {
        if (buy)
        {
            buy.onClick.AddListener(DoBuyItem);
        }
    }
    private void DoBuyItem()
    {
        ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Cats, catName, cost, ShopDetails.Currency.Coins, catIcon.sprite, catName);
    }
}
