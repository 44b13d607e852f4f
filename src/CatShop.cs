/*
 * Picks the cat avatar shown in each of the three shop slots (common, rare, legend) and keeps
 * those picks in PlayerPrefs. InitMoewSlot chooses a type for each slot: the featured-shop
 * priority item when GetPriorityCat returns one, or else a random entry from the matching
 * GameModel array. It then loads each avatar from Resources, passes it to the slot's Init and
 * stores the three names. ReLoad runs from Awake and restores the stored names into the slots, so
 * the last pick shows again until the next roll. IsCatValidToPrioritize keeps a priority name and
 * start time for each rarity, which sets how long a priority cat is offered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CatShop : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake after ReLoad, so it is still unset while ReLoad runs.
    /// </summary>
    public static CatShop Instance;
    protected List<string> catsItem;

    [Header("UI")]
    [SerializeField]
    private CatSlot commonCatSlot;
    [SerializeField]
    private CatSlot rareCatSlot;
    [SerializeField]
    private CatSlot legendCatSlot;
    [SerializeField]
    private Text TileName;

    /// <summary>
    /// Runs on every enable, so the title follows the current language each time the shop is shown.
    /// </summary>
    private void OnEnable()
    {
        UpdateLanguage();
    }
    // Use this for initialization
    void Awake()
    {
        ReLoad();
        Instance = this;
    }

    public void InitMoewSlot()
    {
        String commonCatType = GetPriorityCat("meow_common");
        // A null or empty result means no priority cat applies, so a random cat of that rarity is
        // used instead.
        if (string.IsNullOrEmpty(commonCatType))
        {
            commonCatType = GameModel.Instance.normalCats[UnityEngine.Random.Range(0, GameModel.Instance.normalCats.Length)];
        }

        String rareCatType = GetPriorityCat("meow_rare");
        if (string.IsNullOrEmpty(rareCatType))
        {
            rareCatType = GameModel.Instance.rareCats[UnityEngine.Random.Range(0, GameModel.Instance.rareCats.Length)];
        }

        String legendaryCatType = GetPriorityCat("meow_legend");
        if (string.IsNullOrEmpty(legendaryCatType))
        {
            legendaryCatType = GameModel.Instance.legendaryCats[UnityEngine.Random.Range(0, GameModel.Instance.legendaryCats.Length)];
        }

        Image myCatAvatar = null;
        // The avatar prefab is found by the cat type name. ReLoad builds the same path from the
        // stored name, so a stored name must match a prefab name.
        myCatAvatar = Resources.Load<Image>("prefabs/ai/meowUI/" + commonCatType);
        commonCatSlot.Init(myCatAvatar);

        myCatAvatar = Resources.Load<Image>("prefabs/ai/meowUI/" + rareCatType);
        rareCatSlot.Init(myCatAvatar);

        myCatAvatar = Resources.Load<Image>("prefabs/ai/meowUI/" + legendaryCatType);
        legendCatSlot.Init(myCatAvatar);

        // ReLoad reads these keys on the next Awake to restore the slots.
        PlayerPrefs.SetString("[CommonCat]", commonCatType);
        PlayerPrefs.SetString("[RareCat]", rareCatType);
        PlayerPrefs.SetString("[LegendCat]", legendaryCatType);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Returns the featured item's PriorityItem only while it is inside its priority window and the
    /// player does not already own that skin. Any exception yields null, including one from a
    /// PriorityItem that is not a MeowSkin name.
    /// </summary>
    private string GetPriorityCat(string catType)
    {
        try
        {
            var salesItem = GameModel.Instance.GetItemFeatureShop(catType);
            if (IsCatValidToPrioritize(salesItem, catType))
            {
                var playerItems = SimulationInstanceBehaviour.Instance.AllCatsInData();
                var PriorityMeowSkin = (MeowSkin)Enum.Parse(typeof(MeowSkin), salesItem.PriorityItem);
                if (!playerItems.Contains(PriorityMeowSkin))
                {
                    return salesItem.PriorityItem;
                }else
                    return null;
            }
            else
                return null;
        }
        catch
        {
            return null;
        }
    }
    private bool IsCatValidToPrioritize(ShopItemProperty item, string catType)
    {
        
        // With no priority item there is nothing to offer.
        if (string.IsNullOrEmpty(item.PriorityItem))
            return false;

        var currentPriority = string.Empty;
        var timeReference = DateTime.MinValue;

        switch (catType)
        {
            case "meow_common":
                currentPriority = PlayerPrefs.GetString("CommonPriorityCat", "None");
                // The stored date is in DateTime ticks. A missing key parses as 0, which is
                // DateTime.MinValue.
                timeReference = new DateTime(long.Parse(PlayerPrefs.GetString("CommonPriorityCatDate", "0")));
                break;
            case "meow_rare":
                currentPriority = PlayerPrefs.GetString("RarePriorityCat", "None");
                timeReference = new DateTime(long.Parse(PlayerPrefs.GetString("RarePriorityCatDate", "0")));
                break;
            case "meow_legend":
                currentPriority = PlayerPrefs.GetString("LegendPriorityCat", "None");
                timeReference = new DateTime(long.Parse(PlayerPrefs.GetString("LegendPriorityCatDate", "0")));
                break;
            default:
                break;
        }

        // For the same priority cat as the stored one, it is offered until PriorityDays have
        // passed since it was first seen. For example, with PriorityDays 3, a stored time 2 days
        // ago gives true and one 3 days ago gives false.
        if (item.PriorityItem == currentPriority)
        {
            if ((DateTime.UtcNow - timeReference).TotalDays >= item.PriorityDays)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else 
        {
            // A priority cat that differs from the stored one starts a new window now and is
            // offered at once.
            currentPriority = item.PriorityItem;
            timeReference = DateTime.UtcNow;

            switch (catType)
            {
                case "meow_common":
                    PlayerPrefs.SetString("CommonPriorityCat", currentPriority);
                    PlayerPrefs.SetString("CommonPriorityCatDate", timeReference.Ticks.ToString());
                    break;
                case "meow_rare":
                    PlayerPrefs.SetString("RarePriorityCat", currentPriority);
                    PlayerPrefs.SetString("RarePriorityCatDate", timeReference.Ticks.ToString());
                    break;
                case "meow_legend":
                    PlayerPrefs.SetString("LegendPriorityCat", currentPriority);
                    PlayerPrefs.SetString("LegendPriorityCatDate", timeReference.Ticks.ToString());
                    break;
                default:
                    break;
            }

            return true;
        }
    }

    /// <summary>
    /// An empty stored name skips its slot. Each slot has its own try, so a missing prefab throws
    /// in CatSlot.Init for that slot only and leaves the others.
    /// </summary>
    public void ReLoad()
    {
        string commonCat = PlayerPrefs.GetString("[CommonCat]");
        string rareCat = PlayerPrefs.GetString("[RareCat]");
        string legendCat = PlayerPrefs.GetString("[LegendCat]");

        Image myCatAvatar = null;
        try {
            if (commonCat.Length > 0) {
                myCatAvatar = Resources.Load<Image>("prefabs/ai/meowUI/" + commonCat);
                commonCatSlot.Init(myCatAvatar);
            }
        } catch {
        }

        try {
            if (rareCat.Length > 0) {
                myCatAvatar = Resources.Load<Image>("prefabs/ai/meowUI/" + rareCat);
                rareCatSlot.Init(myCatAvatar);
            }
        } catch {
        }

        try {
            if (legendCat.Length > 0) {
                myCatAvatar = Resources.Load<Image>("prefabs/ai/meowUI/" + legendCat);
                legendCatSlot.Init(myCatAvatar);
            }
        } catch {
        }
    }
    public void UpdateLanguage()
    {
        TileName.text = Singleton<GameText>.Instance.CATSHOP_TITLE;
    }
}
