using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The shop of the garden and of the match scene: one screen holding the coin, diamond, cat, gift,
/// toy, sale and power-up shops, of which the one asked for is shown. It stays in the scene while
/// closed, so Instance is there before the first opening; the shown part is shopRoot.
/// </summary>
public class ShopManager : Dialog
{
    public static ShopManager Instance;

    [Header("Shop")]
    public GameObject shopRoot;
    public GameObject fade;
    public ShopDetails details;
    public Text UITextCoins;
    public Text UITextDiamonds;

    [Header("Shops")]
    public GameObject coinShop;
    public GameObject diamondShop;
    public GameObject catShop;
    public GameObject giftShop;
    public GameObject toyShop;
    public GameObject saleOffShop;
    public GameObject powerUpAngleShop;
    public GameObject powerUpPawShop;
    public GameObject powerUpGallopShop;

    [Header("Tabs")]
    public Button[] tabs;
    public OpenShopTo[] tabShops;

    [Header("Sale")]
    public SaleOFFItems[] saleOffItems;
    public int saleOffPercent = 30;

    [HideInInspector]
    public ClothShopItem itemsClothes;

    private Action OnCompletedCloseShop;
    private bool isSaleOffLoaded;
    private int shownCoins;
    private int shownDiamonds;
    private Coroutine countCoroutine;
    private const float COUNT_DURATION = 0.5f;

    public bool IsShopOpening { get; private set; }

    /// <summary>
    /// The shop neither scales its parent nor slides in as a dialog does, so it may be a scene root.
    /// Each tab shows its part of the shop.
    /// </summary>
    protected override void Awake()
    {
        Instance = this;
        for (int i = 0; i < tabs.Length; i++)
        {
            OpenShopTo shop = tabShops[i];
            tabs[i].onClick.AddListener(() => OnTouchTab(shop));
        }
    }

    /// <summary>
    /// The shop is in the scene from the start but is not a shown dialog until it opens.
    /// </summary>
    protected override void OnEnable()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Shows the shop on the part asked for; OnCompletedOpenShop runs once that part is shown,
    /// OnCompletedCloseShop when the shop closes.
    /// </summary>
    public void OpenShop(OpenShopTo shopMovingTo = OpenShopTo.None, Action OnCompletedOpenShop = null, Action OnCompletedCloseShop = null)
    {
        this.OnCompletedCloseShop = OnCompletedCloseShop;
        IsShopOpening = true;
        shopRoot.SetActive(true);
        fade.SetActive(false);
        details.Hide();
        AppManager.mCurrentActiveDialog = this;
        Singleton<SoundController>.Instance.playDialogSound();

        UpdateCoinsAndDiamonds(false);
        MovingToShop(shopMovingTo == OpenShopTo.None ? OpenShopTo.Coin : shopMovingTo);

        if (OnCompletedOpenShop != null)
        {
            OnCompletedOpenShop();
        }
    }

    public void CloseShop()
    {
        if (!IsShopOpening)
        {
            return;
        }
        IsShopOpening = false;
        details.Hide();
        fade.SetActive(false);
        shopRoot.SetActive(false);
        if (AppManager.mCurrentActiveDialog == this)
        {
            AppManager.mCurrentActiveDialog = null;
        }

        // The match scene switched its cameras to open the shop; they are switched back.
        if (SceneManager.GetActiveScene().name == "State_Game" && MonoSingleton<GameInstanceBehaviour>.Instance != null)
        {
            MonoSingleton<GameInstanceBehaviour>.Instance.ShopCamera.enabled = false;
            MonoSingleton<GameInstanceBehaviour>.Instance.GamePlayCamera.enabled = true;
        }

        // Cleared before it runs, since the action may open the shop again.
        Action action = OnCompletedCloseShop;
        OnCompletedCloseShop = null;
        if (action != null)
        {
            action();
        }
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        CloseShop();
    }

    /// <summary>
    /// Back closes the detail panel first, then the shop.
    /// </summary>
    public override void OnTouchBackKey()
    {
        if (details.gameObject.activeSelf)
        {
            details.OnTouchClose();
            return;
        }
        OnTouchCloseButton();
    }

    /// <summary>
    /// A tab of the shop: the part it names (tabShops, one a tab) is shown.
    /// </summary>
    public void OnTouchTab(OpenShopTo shop)
    {
        Singleton<SoundController>.Instance.playButtonSound();
        MovingToShop(shop);
    }

    /// <summary>
    /// Shows the part of the shop for shop and hides the others; a part the shop does not have
    /// leaves the current one shown.
    /// </summary>
    public void MovingToShop(OpenShopTo shop)
    {
        GameObject target = ShopObject(shop);
        if (target == null)
        {
            return;
        }

        details.Hide();
        foreach (GameObject s in AllShops())
        {
            if (s != null && s != target)
            {
                s.SetActive(false);
            }
        }
        target.SetActive(true);

        if (shop == OpenShopTo.Cats && CatShop.Instance != null && PlayerPrefs.GetString("[CommonCat]").Length == 0)
        {
            CatShop.Instance.InitMoewSlot();
        }
        if (shop == OpenShopTo.SaleOff && !isSaleOffLoaded)
        {
            LoadSaleOff();
        }
    }

    private GameObject ShopObject(OpenShopTo shop)
    {
        switch (shop)
        {
            case OpenShopTo.Coin:
            case OpenShopTo.Match3Coin:
                return coinShop;
            case OpenShopTo.Diamond:
            case OpenShopTo.Match3Diamonds:
                return diamondShop;
            case OpenShopTo.Cats:
                return catShop;
            case OpenShopTo.Gift:
                return giftShop;
            case OpenShopTo.Toy:
                return toyShop;
            case OpenShopTo.SaleOff:
                return saleOffShop;
            case OpenShopTo.Match3Angle:
                return powerUpAngleShop;
            case OpenShopTo.Match3CatPaw:
                return powerUpPawShop;
            case OpenShopTo.Match3CatGallob:
                return powerUpGallopShop;
            default:
                return null;
        }
    }

    private GameObject[] AllShops()
    {
        return new GameObject[] { coinShop, diamondShop, catShop, giftShop, toyShop, saleOffShop, powerUpAngleShop, powerUpPawShop, powerUpGallopShop };
    }

    /// <summary>
    /// One cloth a sale slot: the promoted cloth of the slot's rarity when there is one, otherwise a
    /// cloth unlocked by the player's level, never the same cloth twice.
    /// </summary>
    private void LoadSaleOff()
    {
        isSaleOffLoaded = true;
        DressingRoomBehaviour dressingRoom = Singleton<DressingRoomBehaviour>.Instance;
        List<ClothShopItem> chosen = new List<ClothShopItem>();
        for (int i = 0; i < saleOffItems.Length; i++)
        {
            ClothShopItem item = dressingRoom.GetPriorityCloth((ShopItemRare)(i % 3 + 1));
            if (item == null || chosen.Contains(item))
            {
                item = dressingRoom.GetRandomItem(PlayerData.Current.Level, (DressingRoomBehaviour.TypeItem)(i % 4), DressingRoomBehaviour.GetValue.Smaller, chosen);
            }
            if (item == null)
            {
                saleOffItems[i].gameObject.SetActive(false);
                continue;
            }
            chosen.Add(item);
            saleOffItems[i].gameObject.SetActive(true);
            saleOffItems[i].InitItem(item, saleOffPercent);
        }
    }

    /// <summary>
    /// Opens the detail panel on a cloth.
    /// </summary>
    public void InitDetail(ShopDetails.TypeItems type, string id, int price, ShopDetails.Currency currency, GameObject icon, string name, bool isSale = false, int originalPrice = 0)
    {
        Singleton<SoundController>.Instance.playButtonSound();
        details.Init(type, id, price, currency, icon, name, isSale, originalPrice);
    }

    /// <summary>
    /// Opens the detail panel on a cat, a gift box or a toy.
    /// </summary>
    public void InitDetail(ShopDetails.TypeItems type, string id, int price, ShopDetails.Currency currency, Sprite icon, string name)
    {
        Singleton<SoundController>.Instance.playButtonSound();
        details.Init(type, id, price, currency, icon, name);
    }

    /// <summary>
    /// The fade covers the shop while an alert is shown over it.
    /// </summary>
    public void OpenFade()
    {
        fade.SetActive(true);
    }

    public void CloseFade()
    {
        fade.SetActive(false);
    }

    /// <summary>
    /// Asks whether to go to the diamond shop; yes shows the part given, no leaves the shop as it is.
    /// </summary>
    public void WarnNotEnoughDiamond(string layerName, OpenShopTo shopMovingTo)
    {
        Warn(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, layerName, shopMovingTo);
    }

    public void WarnNotEnoughCoin(string layerName, OpenShopTo shopMovingTo)
    {
        Warn(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC, layerName, shopMovingTo);
    }

    private void Warn(string title, string desc, string layerName, OpenShopTo shopMovingTo)
    {
        OpenFade();
        AppManager.ShowYesNo(title, desc, () =>
        {
            CloseFade();
            MovingToShop(shopMovingTo);
            AppManager.mCurrentActiveDialog = this;
        }, () =>
        {
            CloseFade();
            AppManager.mCurrentActiveDialog = this;
        }, () =>
        {
            CloseFade();
            AppManager.mCurrentActiveDialog = this;
        }, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW, 4, layerName);
    }

    /// <summary>
    /// A gift box bought here is opened at once: the shop closes and the unbox screen takes the
    /// acquired boxes.
    /// </summary>
    public void OpenBoughtGift()
    {
        CloseShop();
        UnboxReward unbox = AppManager.ShowDialog<UnboxReward>(GameConsts.DEFAULT_PREFAB_DIALOG_UNBOX_REWARD);
        if (unbox == null)
        {
            return;
        }
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.IsShowingUnbox = true;
        unbox.Init(PlayerData.Current.rewardAcquired);
    }

    /// <summary>
    /// Shows the player's coins and diamonds; with withAnim the numbers count to the new values.
    /// </summary>
    public void UpdateCoinsAndDiamonds(bool withAnim)
    {
        if (countCoroutine != null)
        {
            StopCoroutine(countCoroutine);
            countCoroutine = null;
        }
        if (!withAnim || !gameObject.activeInHierarchy)
        {
            SetShownValues(PlayerData.Current.coin, PlayerData.Current.diamond);
            return;
        }
        countCoroutine = StartCoroutine(CountTo(PlayerData.Current.coin, PlayerData.Current.diamond));
    }

    private IEnumerator CountTo(int coins, int diamonds)
    {
        int fromCoins = shownCoins;
        int fromDiamonds = shownDiamonds;
        float time = 0;
        while (time < COUNT_DURATION)
        {
            time += Time.unscaledDeltaTime;
            float t = Mathf.Clamp01(time / COUNT_DURATION);
            SetShownValues(fromCoins + (int)((coins - fromCoins) * t), fromDiamonds + (int)((diamonds - fromDiamonds) * t));
            yield return null;
        }
        SetShownValues(coins, diamonds);
        countCoroutine = null;
    }

    private void SetShownValues(int coins, int diamonds)
    {
        shownCoins = coins;
        shownDiamonds = diamonds;
        UITextCoins.text = coins.ToString();
        UITextDiamonds.text = diamonds.ToString();
    }
}
