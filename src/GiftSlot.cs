/*
 * One gift box slot. GiftShop calls Init(cost, currency) to show the price and wire the buy
 * button. Pressing the button opens ShopManager's detail view with the box's RewardType number as
 * the item id, the cost, coins or gems, the icon and the localized box name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftSlot : MonoBehaviour
{
    [Header("UI")]
    [SerializeField]
    private Button buy;

    [SerializeField]
    private Text price;

    [SerializeField]
    private GiftType giftType;

    [SerializeField]
    private Image GitfIcon;
    [SerializeField]
    private EnumCurrency currency;

    public enum GiftType
    {
        Common,
        Rare,
        Legend,
    }

    public GiftType GiftTypes
    {
        get
        {
            return giftType;
        }
    }

    public int Cost
    {
        get;
        protected set;
    }

    public bool IsReadyToBuy
    {
        get;
        protected set;
    }

    /// <summary>
    /// Only wires the button and adds a listener each time it is called. The priced overload calls
    /// it last.
    /// </summary>
    public void Init()
    {
        if (buy) {
            buy.onClick.AddListener(BuyTheBox);
        }
    }

    private void OnEnable()
    {
    }

    public bool IsThisMyBox(GiftType gift)
    {
        // Compares against the type set on the serialized field.
        return gift.Equals(GiftTypes);
    }

    public void Init(int cost, EnumCurrency currency = EnumCurrency.Gold)
    {
        price.text = cost.ToString();
        this.Cost = cost;
        // Replaces the serialized currency with the one from the config.
        this.currency = currency;
        Init();
    }
    
    private void BuyTheBox()
    {
        switch (GiftTypes)
        {
            case GiftType.Common:
                // The item id is the RewardType number as a string. Gold maps to coins and any
                // other currency maps to gems.
                ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Gift, ((int)RewardType.COMMON).ToString(), Cost,
                    currency == EnumCurrency.Gold ? ShopDetails.Currency.Coins : ShopDetails.Currency.Gems, GitfIcon.sprite, Singleton<GameText>.Instance.TEXT_COMMON_BOX);
                break;
            case GiftType.Legend:
                ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Gift, ((int)RewardType.LEGENDARY).ToString(), Cost,
                    currency == EnumCurrency.Gold ? ShopDetails.Currency.Coins : ShopDetails.Currency.Gems, GitfIcon.sprite, Singleton<GameText>.Instance.TEXT_LENGEDARY_BOX);
                break;
            case GiftType.Rare:
                ShopManager.Instance.InitDetail(ShopDetails.TypeItems.Gift, ((int)RewardType.RARE).ToString(), Cost,
                    currency == EnumCurrency.Gold ? ShopDetails.Currency.Coins : ShopDetails.Currency.Gems, GitfIcon.sprite, Singleton<GameText>.Instance.TEXT_RARE_BOX);
                break;
        }
    }
}
