using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Detail panel of the shop: shows the item a slot offers, its name and price, and buys it. The
/// price is taken only when the player holds enough of its currency; otherwise the shop offers the
/// coin or diamond shop instead.
/// </summary>
public class ShopDetails : MonoBehaviour
{
    public enum TypeItems
    {
        Clothes,
        Gift,
        Cats,
        Toy
    }

    public enum Currency
    {
        Coins,
        Gems
    }

    [Header("UI")]
    public Text UIName;
    public Text UIPrice;
    public Text UIOldPrice;
    public Image UIIcon;
    public Transform UIIconHolder;
    public Image UIIconCurrency;

    [Header("Sprite")]
    public Sprite UISpriteCoin;
    public Sprite UISpriteDiamonds;

    private TypeItems typeItem;
    private string itemId;
    private int price;
    private Currency currency;
    private GameObject iconObject;

    /// <summary>
    /// Shows an item whose picture is a sprite (cats, gift boxes, toys).
    /// </summary>
    public void Init(TypeItems type, string id, int cost, Currency currency, Sprite icon, string name)
    {
        SetUp(type, id, cost, currency, name);
        UIIcon.gameObject.SetActive(true);
        UIIcon.sprite = icon;
        UIOldPrice.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows an item whose picture is an object (clothes); a copy of it is shown, so the slot keeps
    /// its own. A sale shows the full price beside the sale price.
    /// </summary>
    public void Init(TypeItems type, string id, int cost, Currency currency, GameObject icon, string name, bool isSale, int originalCost)
    {
        SetUp(type, id, cost, currency, name);
        UIIcon.gameObject.SetActive(false);
        if (icon != null)
        {
            iconObject = Instantiate(icon, UIIconHolder);
            iconObject.transform.localPosition = Vector3.zero;
            iconObject.transform.localScale = Vector3.one;
        }
        UIOldPrice.gameObject.SetActive(isSale);
        UIOldPrice.text = originalCost.ToString();
    }

    private void SetUp(TypeItems type, string id, int cost, Currency currency, string name)
    {
        ClearIcon();
        typeItem = type;
        itemId = id;
        price = cost;
        this.currency = currency;

        UIName.text = name;
        UIPrice.text = cost.ToString();
        UIIconCurrency.sprite = currency == Currency.Coins ? UISpriteCoin : UISpriteDiamonds;
        gameObject.SetActive(true);
    }

    private void ClearIcon()
    {
        if (iconObject != null)
        {
            Destroy(iconObject);
            iconObject = null;
        }
    }

    public void Hide()
    {
        ClearIcon();
        gameObject.SetActive(false);
    }

    public void OnTouchClose()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        Hide();
    }

    public void OnTouchBuy()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        // What takes a place in the item panel is refused when the panel is full, as the unbox does.
        if (typeItem != TypeItems.Gift && PanelItemBehaviour.Instance.IsMaxInventory(PanelItemBehaviour.Instance.returnTotal() + 1))
        {
            ShopManager.Instance.CloseShop();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(true, true);
            AppManager.ShowDialog<DialogNoSpaceBehaviour>(GameConsts.DEFAULT_PREFAB_DIALOG_NO_SPACE).Show(false);
            return;
        }

        if (currency == Currency.Coins)
        {
            if (PlayerData.Current.coin < price)
            {
                Hide();
                ShopManager.Instance.WarnNotEnoughCoin("top", OpenShopTo.Coin);
                return;
            }
            PlayerData.Current.coin -= price;
        }
        else
        {
            if (PlayerData.Current.diamond < price)
            {
                Hide();
                ShopManager.Instance.WarnNotEnoughDiamond("top", OpenShopTo.Diamond);
                return;
            }
            PlayerData.Current.diamond -= price;
            Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(price, PlayerData.Current.diamond, "SHOP", typeItem.ToString().ToUpper(), itemId);
        }

        AddItem();
        PlayerData.Save();

        if (GameUtils.IsInSimulationScene())
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
        }
        else if (SceneManager.GetActiveScene().name == "State_Game")
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
        }
        ShopManager.Instance.UpdateCoinsAndDiamonds(true);
        Singleton<SoundController>.Instance.playSound(36);
        Hide();

        if (typeItem == TypeItems.Gift)
        {
            ShopManager.Instance.OpenBoughtGift();
        }
        else if (typeItem == TypeItems.Cats && CatShop.Instance != null)
        {
            // The cat on offer has been bought, so the slots are filled with a new choice.
            CatShop.Instance.InitMoewSlot();
        }
    }

    /// <summary>
    /// Puts what was bought where the game keeps it: clothes, cats and toys go to the inventory
    /// panel, a gift box waits in the acquired rewards to be unboxed.
    /// </summary>
    private void AddItem()
    {
        switch (typeItem)
        {
            case TypeItems.Clothes:
                ClothShopItem cloth = ShopManager.Instance.itemsClothes;
                PanelItemBehaviour.Instance.returnClothToPanel(cloth.mType, cloth.mID, true);
                GameModel.addListClothNotice(cloth.mType, cloth.mID);
                PanelItemBehaviour.Instance.updateNotice();
                PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
                break;
            case TypeItems.Cats:
                UnboxReward.SaveCatData(CatTypeOf(itemId), 1);
                break;
            case TypeItems.Toy:
                PanelItemBehaviour.Instance.UpdateBoughtItem(itemId, 1);
                GameModel.addListEffectNotice(itemId);
                PanelItemBehaviour.Instance.updateNotice();
                PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
                break;
            case TypeItems.Gift:
                if (PlayerData.Current.rewardAcquired == null)
                {
                    PlayerData.Current.rewardAcquired = new System.Collections.Generic.List<int>();
                }
                // The box is named by its RewardType number (7 common, 8 rare, 9 legendary).
                PlayerData.Current.rewardAcquired.Add(int.Parse(itemId));
                break;
        }
    }

    /// <summary>
    /// The cat shop names its cat by the breed's shown name; this finds the cat type again.
    /// </summary>
    private string CatTypeOf(string catName)
    {
        foreach (string cat in GameModel.Instance.allCats)
        {
            if (GameUtils.GetBreedCatChineseName(cat) == catName)
            {
                return cat;
            }
        }
        return catName;
    }
}
