/*
 * Fills the gift box slots with a price and currency from the featured shop config. Init walks the
 * config in order. For each Box entry, it matches Rare 1, 2 or 3 to the first slot of type Common,
 * Rare or Legend. currentSlot counts the matches, and the scan stops once that count reaches the
 * number of slots. Instance is set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftShop : MonoBehaviour
{
    public static GiftShop Instance;

    [Header("UI")]
    [SerializeField]
    private GiftSlot[] gitfSlots;

    private int currentSlot;
    [SerializeField]
    private Text GiftShopTitle;

    // Use this for initialization
    void Start()
    {
        Instance = this;

        Init();
    }

    private void OnEnable()
    {
        UpdateLanguage();
    }
    private void Init()
    {
        currentSlot = 0;
        int MaximumFeatured = GameModel.Instance.GetFeaturedShopConfig().Length;
        for (int i = 0; i < MaximumFeatured; i++)
        {
            ShopItemProperty FS = GameModel.Instance.GetFeaturedShopConfig()[i].itemCalled;
            if (FS.FeaturedType == FeaturedType.Box && gitfSlots.Length > 0)
            {
                // The cast depends on EnumCurrency's order: "gold" maps to value 0 and any other
                // string maps to 1.
                EnumCurrency currency = (EnumCurrency)(FS.Currency == "gold" ? 0 : 1);
                for (int j = 0; j < gitfSlots.Length; j++)
                {
                    switch (FS.Rare)
                    {
                        case 1:
                            if (gitfSlots[j].IsThisMyBox(GiftSlot.GiftType.Common))
                            {
                                gitfSlots[j].Init(FS.Cost, currency);
                                // Setting j to the length ends the inner loop, so each config
                                // entry fills at most one slot.
                                j = gitfSlots.Length;
                                currentSlot++;
                            }
                            break;
                        case 2:
                            if (gitfSlots[j].IsThisMyBox(GiftSlot.GiftType.Rare))
                            {
                                gitfSlots[j].Init(FS.Cost, currency);
                                j = gitfSlots.Length;
                                currentSlot++;
                            }
                            break;
                        case 3:
                            if (gitfSlots[j].IsThisMyBox(GiftSlot.GiftType.Legend))
                            {
                                gitfSlots[j].Init(FS.Cost, currency);
                                j = gitfSlots.Length;
                                currentSlot++;
                            }
                            break;
                        default:
                            break;
                    }
                }

                // The count is of matches, not distinct slots. For example, with three slots, the
                // scan stops after the third matching Box entry.
                if (currentSlot >= gitfSlots.Length)
                {
                    break;
                }
            }
        }
    }
    public void UpdateLanguage()
    {
        GiftShopTitle.text = Singleton<GameText>.Instance.GIFTSHOP_TITLE;
    }
}
