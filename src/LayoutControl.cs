using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mission card of the mission board (MissionHud): the mission's text, icon, rewards and
/// progress, and the claim button that pays the rewards once the mission waits for claim. The same
/// card shows a daily mission (Items) or the special mission (ItemsSpecial).
/// </summary>
public class LayoutControl : MonoBehaviour
{
    [Header("Mission")]
    [SerializeField] private Text description;
    [SerializeField] private Image icon;

    [Header("Process")]
    [SerializeField] private Slider process;
    [SerializeField] private Text processNumbers;

    [Header("Rewards")]
    [SerializeField] private Text rewardCoins;
    [SerializeField] private Text rewardDiamonds;
    [SerializeField] private Text rewardFish;
    [SerializeField] private Text rewardStars;

    [Header("Claim")]
    [SerializeField] private Button btnClaim;
    [SerializeField] private Text claimText;

    // A reward star gives 5 exp, as MisionControl pays it.
    private const int ExpPerStar = 5;

    private string descriptionKey = string.Empty;
    private string claimKey = string.Empty;
    private int coins;
    private int diamonds;
    private int fish;
    private int stars;
    private List<ClothesID> clothes = new List<ClothesID>();
    private int processTotal = 1;

    public MissionItems Items { get; private set; }
    public SpecialMissionItems ItemsSpecial { get; private set; }

    /// <summary>
    /// Set when the card's mission has been claimed; MissionHud.ResetLayout takes the card off
    /// the board and clears it.
    /// </summary>
    public bool IsFinish { get; set; }

    private void Awake()
    {
        if (btnClaim)
        {
            btnClaim.onClick.AddListener(OnClaim);
        }
    }

    public void Init(MissionItems items, string description, Sprite iconTitle, int totalProcess, int rewardDiamonds,
        int rewardFish, int rewardsStars, int rewardCoins, List<ClothesID> clothesID, string claim)
    {
        Items = items;
        ItemsSpecial = null;

        Sprite sprite = iconTitle;
        if (sprite == null && MissionData.Instance)
        {
            MissionData.Instance.ValidateIconMission(items);
            sprite = FindIcon(MissionData.Instance.IDIcon, items.IconId);
        }

        Show(description, sprite, totalProcess, rewardDiamonds, rewardFish, rewardsStars, rewardCoins, clothesID, claim);
    }

    public void Init(SpecialMissionItems items, string description, Sprite iconTitle, int totalProcess, int rewardDiamonds,
        int rewardFish, int rewardsStars, int rewardCoins, List<ClothesID> clothesID, string claim)
    {
        Items = null;
        ItemsSpecial = items;

        Sprite sprite = iconTitle;
        if (sprite == null && MissionData.Instance)
        {
            // Collect and toy targets have their own icon list.
            if (items.missionType == MissionsType.Collect || items.missionType == MissionsType.Toy)
            {
                sprite = FindIcon(MissionData.Instance.IDIconCollect, MissionData.Instance.ValidateIconCollect(items));
            }
            else
            {
                sprite = FindIcon(MissionData.Instance.IDSpecialIcon, items.iconID);
            }
        }

        Show(description, sprite, totalProcess, rewardDiamonds, rewardFish, rewardsStars, rewardCoins, clothesID, claim);
    }

    /// <summary>
    /// The card starts in progress: no progress yet, claim button off, full size (the card may
    /// have been scaled away when its last mission was claimed).
    /// </summary>
    void Show(string descriptionText, Sprite sprite, int totalProcess, int rewardDiamonds, int rewardFish,
        int rewardsStars, int rewardCoins, List<ClothesID> clothesID, string claim)
    {
        IsFinish = false;
        descriptionKey = descriptionText ?? string.Empty;
        claimKey = claim ?? string.Empty;
        coins = rewardCoins;
        diamonds = rewardDiamonds;
        fish = rewardFish;
        stars = rewardsStars;
        clothes = clothesID ?? new List<ClothesID>();

        transform.DOKill();
        transform.localScale = Vector3.one;

        if (icon && sprite)
        {
            icon.sprite = sprite;
        }

        SetReward(this.rewardCoins, rewardCoins);
        SetReward(this.rewardDiamonds, rewardDiamonds);
        SetReward(this.rewardFish, rewardFish);
        SetReward(this.rewardStars, rewardsStars);

        AddValueProcessNumbers(0, totalProcess);

        if (btnClaim)
        {
            btnClaim.interactable = false;
            btnClaim.gameObject.SetActive(false);
        }

        UpdateLanguage();
    }

    static Sprite FindIcon(List<IDIcon> icons, int id)
    {
        if (icons == null)
            return null;

        IDIcon found = icons.Find((value) => { return value != null && value.ID == id; });
        return found != null ? found.Icon : null;
    }

    static void SetReward(Text text, int value)
    {
        if (!text)
            return;

        text.text = value.ToString();
        text.gameObject.SetActive(value > 0);
    }

    /// <summary>
    /// Shows the progress as "value/total" and on the bar. A total below 1 counts as 1 (missions
    /// that are done in one step).
    /// </summary>
    public void AddValueProcessNumbers(int value, int total)
    {
        total = Mathf.Max(total, 1);
        value = Mathf.Clamp(value, 0, total);
        processTotal = total;

        if (process)
        {
            process.minValue = 0;
            process.maxValue = total;
            process.value = value;
        }

        if (processNumbers)
        {
            processNumbers.text = value + "/" + total;
        }
    }

    /// <summary>
    /// Dress missions: listID is the outfit a cat wears (cloth ids joined by ':'); the progress is
    /// how many of the required clothes it holds, matched as MisionControl matches them.
    /// </summary>
    public void UpdateDressItem(string listID)
    {
        List<string> worn = new List<string>();
        string[] arrayID = (listID ?? string.Empty).Trim().ToLower().Split(':');
        for (int i = 0; i < arrayID.Length; i++)
        {
            worn.Add(arrayID[i].Trim());
        }

        int count = 0;
        for (int i = 0; i < clothes.Count; i++)
        {
            if (worn.Contains(clothes[i].ID.Trim().ToLower()))
            {
                count++;
            }
        }

        AddValueProcessNumbers(count, clothes.Count);
    }

    /// <summary>
    /// The mission is done: the bar fills and the claim button comes on.
    /// </summary>
    public void ClaimActive()
    {
        AddValueProcessNumbers(processTotal, processTotal);

        if (btnClaim)
        {
            btnClaim.gameObject.SetActive(true);
            btnClaim.interactable = true;
        }
    }

    /// <summary>
    /// The card pops in as the board opens.
    /// </summary>
    public void DoAnimation()
    {
        if (!gameObject.activeSelf)
            return;

        transform.DOKill();
        transform.localScale = Vector3.one * 0.8f;
        transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
    }

    public void UpdateLanguage()
    {
        if (description)
        {
            description.text = Localize(descriptionKey);
        }

        if (claimText)
        {
            claimText.text = Localize(claimKey);
        }
    }

    /// <summary>
    /// A text that is a key of the language file shows in the current language; any other text
    /// shows as written.
    /// </summary>
    static string Localize(string key)
    {
        if (string.IsNullOrEmpty(key))
            return string.Empty;

        LanguageManager language = LanguageManager.Instance;
        return language != null && language.HasKey(key) ? language.GetTextValue(key) : key;
    }

    /// <summary>
    /// The claim button. Pays the rewards of a mission that waits for claim, once: the mission
    /// leaves the claim list in MisionControl's claim handler, and no other card claims until the
    /// board has been refilled (GameConsts.WaitingForClaim).
    /// </summary>
    public void OnClaim()
    {
        if (GameConsts.WaitingForClaim)
            return;

        bool normal = Items != null && MissionValue.waitingForClaim.Contains(Items);
        bool special = !normal && ItemsSpecial != null && MissionValue.waitingForSpecialClaim.Contains(ItemsSpecial);
        if (!normal && !special)
            return;

        GameConsts.WaitingForClaim = true;
        IsFinish = true;
        if (btnClaim)
        {
            btnClaim.interactable = false;
        }

        Singleton<SoundController>.Instance.playButtonSound();

        if (normal)
        {
            Singleton<AnalyticManager>.Instance.SetMissionEvents(Items.id, PlayerData.Current.Level,
                MissionValue.GetMissionTime(Items), PercentExpOfLevel(stars));
        }
        else
        {
            // The time is kept per mission kind, so the special mission's kind reads it.
            MissionItems kind = new MissionItems();
            kind.misionType = ItemsSpecial.missionType;
            Singleton<AnalyticManager>.Instance.SetMissionEventSpecial(ItemsSpecial.id, PlayerData.Current.Level,
                MissionValue.GetMissionTime(kind), PercentExpOfLevel(stars));
        }

        // The food bowl shows above the board while the rewards fly in; the board clears it when
        // the card leaves.
        if (MissionHud.Instance)
        {
            MissionHud.Instance.ShowHUDEffect();
        }

        PostReward(EventID.OnCoinReward, coins);
        PostReward(EventID.OnDiamondReward, diamonds);
        PostReward(EventID.OnFishReward, fish);
        PostReward(EventID.OnStarReward, stars);

        if (normal)
        {
            EventDispatcher.Instance.PostEvent(EventID.OnClaimFinish, Items);
        }
        else
        {
            EventDispatcher.Instance.PostEvent(EventID.OnClaimFinishSpecial, ItemsSpecial);
        }
    }

    static void PostReward(EventID eventID, int value)
    {
        if (value > 0)
        {
            EventDispatcher.Instance.PostEvent(eventID, value);
        }
    }

    /// <summary>
    /// The stars' exp as a percentage of the exp the player's level needs.
    /// </summary>
    static float PercentExpOfLevel(int starCount)
    {
        int[] levelConfig = GameModel.Instance.levelConfig;
        int index = PlayerData.Current.Level - 1;
        if (levelConfig == null || index < 0 || index >= levelConfig.Length || levelConfig[index] <= 0)
            return 0f;

        return starCount * ExpPerStar * 100f / levelConfig[index];
    }
}
