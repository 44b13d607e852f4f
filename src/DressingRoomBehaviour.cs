/*
 * Runs a cat dressing room: a bottom strip that previews one cat, which expands into a full shop
 * with one sliding item panel per clothing slot, prices what is tried on, and charges coins and
 * diamonds on purchase. SetUp copies the cat's worn items into two four-entry arrays, a baseline
 * that Cancel restores and a working copy that Buy writes back to the cat. It then dresses both
 * the preview model and the slot buttons from the baseline. Slot buttons hold prices, UpdateCost
 * totals them and slides the Buy/Cancel or Close buttons, and OnBuySuccess deducts currency,
 * returns replaced items to inventory and saves. The state field gates the tweens along ShowPanel,
 * then ShowShop, then HideShop or HidePanel, and the class can also pick random or
 * priority-featured items from the loaded panel lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System.Text;
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class DressingRoomBehaviour : Singleton<DressingRoomBehaviour>
{
    /// <summary>
    /// One worn-item entry: key is the slot name ("Face", "Head", "Wings", "Neck") and value is the
    /// item id, where an empty value means nothing is worn in that slot.
    /// </summary>
    [Serializable]
    public struct ClothCreate {
        public string key;
        public string value;
    }

    /// <summary>
    /// Drives which show/hide calls act: HidePanel only runs from AppearPanel, HideShop only from
    /// ShowShop, and SelectSlotItem animates a panel swap only while in ShowShop.
    /// </summary>
    public enum DressingRoomState
    {
        Disappear,
        AppearPanel,
        ShowShop
    }

    #region JUICE
    /// <summary>
    /// Shop panels wait off-screen at plus or minus 1500 on x and slide to 0 when selected.
    /// </summary>
    private const float PANEL_SHOP_RIGHT_POS_X = 1500f;
    private const float PANEL_SHOP_LEFT_POS_X = -1500f;
    private const float PANEL_SHOP_IDLE_POS_X = 0;
    /// <summary>
    /// The Buy and Cancel buttons park off-screen at these x values while the total cost is zero
    /// and slide to their idle x once something has a price.
    /// </summary>
    private const float BUTTON_BUY_RIGHT_POS_X = 1180f;
    private const float BUTTON_BUY_IDLE_POS_X = 239f;
    private const float BUTTON_CANCEL_LEFT_POST_X = -1110;
    private const float BUTTON_CANCEL_IDLE_POS_X = -300;
    /// <summary>
    /// The Close button sits at its idle y while nothing is priced and drops to the lower y when
    /// Buy/Cancel take its place.
    /// </summary>
    private const float BUTTON_CLOSE_IDLE_POS_Y = -1138;
    private const float BUTTON_CLOSE_BOT_POS_Y = -1650;
    /// <summary>
    /// Anchored y of the whole dressing room: hidden below the screen, the bottom preview strip,
    /// and the full shop at 0.
    /// </summary>
    private const float DRESSING_ROOM_BOT_DISAPPEAR_POS_Y = -1890;
    private const float DRESSING_ROOM_BOT_APPEAR_POS_Y = -1180;
    private const float DRESSING_ROOM_SHOW_SHOP = 0;
    #endregion
    public Transform meowHolder;
    /// <summary>
    /// Highlight marker that SelectSlotItem slides horizontally under the chosen slot button.
    /// </summary>
    public RectTransform selectedObj;
    public ShopType currentType;
    public DressingRoomState state;

    [Header("Slot")]
    public ButtonSlotBehaviour[] slots;

    [Header("Cat Name")]
    public InputField txtCatName;

    [Header("Panel Shop")]
    public RectTransform[] panels;

    [Header("Sprites")]
    public Sprite coinSprite;
    public Sprite diamondSprite;

    [Header("Cost")]
    public Text txtCoinCost;
    public Text txtDiamondCost;
   
    public RectTransform btnBuy;
    public RectTransform btnCancel;
    public RectTransform btnClose;

    //Duration
    private float panelSwitchDuration = 0.4f;
    private float panelUpDuration = 0.3f;
    /// <summary>
    /// Last accepted cat name, put back into the input field when the player clears it.
    /// </summary>
    private string previousName = string.Empty;

    //LastType
    private ShopType lastType;

    //Text btnBuy, txtCancel, txtClose
    private Text txtClose;
    private Text txtBuy;
    private Text txtCancel;

    [Header("Meow")]
    public MeowBehaviour currentMeow;
    public List<MeowBehaviour> listMeow;
    [HideInInspector] public List<ClothShopPanelLoader> listPanelLoader = new List<ClothShopPanelLoader> ();
    private SpineAnimationBehaviour meowSpine;
    /// <summary>
    /// Wearing helper of the preview model created by SetupMeow, not of the cat in the world; it is
    /// replaced each time SetupMeow runs.
    /// </summary>
    [HideInInspector] public MeowWearingHelper meowWearingHelper;
    /// <summary>
    /// Totals summed from all slots by UpdateCost and compared with the player's balance in
    /// OnTouchBuy.
    /// </summary>
    [HideInInspector] public int coinCost;
    [HideInInspector] public int diamondCost;

    /// <summary>
    /// Parent of the shop buttons, shown only while the full shop is open.
    /// </summary>
    [SerializeField] GameObject allButton;
    RectTransform rectTransform;
    /// <summary>
    /// Position of currentMeow in listMeow, used by the next/previous buttons to wrap around the
    /// list.
    /// </summary>
    int meowIndex;
    /// <summary>
    /// Raycaster on the parent canvas, turned off by DisableUI so the room ignores touches while a
    /// dialog is open.
    /// </summary>
    GraphicRaycaster graphicRaycaster;

    /// <summary>
    /// Baseline outfit restored by Cancel, stored as index 0 Face, 1 Head, 2 Wings, 3 Neck, which
    /// differs from the slot order.
    /// </summary>
    ClothCreate[] oldCloth;
    /// <summary>
    /// Working outfit in the same Face, Head, Wings, Neck order; OnBuySuccess copies it onto the
    /// cat and then into oldCloth.
    /// </summary>
    ClothCreate[] currentCloth;

    [HideInInspector] public TypeItem typeItems;

    /// <summary>
    /// Scratch candidate list shared by both GetRandomItem overloads; each call clears it or
    /// reassigns it before use.
    /// </summary>
    List<ClothShopItem> itemRandom = new List<ClothShopItem>();

    /// <summary>
    /// Returns the array itself, so a caller that edits entries changes the baseline that Cancel
    /// restores.
    /// </summary>
    public ClothCreate[] GetOldCloth()
    {
        return oldCloth;
    }

    /// <summary>
    /// Returns the live working array, not a copy.
    /// </summary>
    public ClothCreate[] GetCurrentCloth()
    {
        return currentCloth; 
    }

    #region GETTER
    public ButtonSlotBehaviour CurrentSlot
    {
        get
        {
            // Depends on ShopType values lining up with the slot order, for example a value of 2
            // selecting slots[2], the Neck slot.
            return slots[(int)currentType];
        }
    }

    public ClothShopPanelLoader CurrentPanel
    {
        get
        {
            return listPanelLoader[(int)currentType];
        }
    }
    #endregion

    #region MONOBEHAVIOUR
    /// <summary>
    /// Loads each panel's item config according to the panel's own type, hides it, and registers
    /// its loader; a panel whose type the switch lacks is still registered but never loaded.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        rectTransform = GetComponent<RectTransform>();

        for (int i = 0; i < panels.Length; i++)
        {
            ClothShopPanelLoader panelTemp = panels[i].GetComponent<ClothShopPanelLoader>();
            switch (panelTemp.type)
            {
                case ShopType.Face:
                    panelTemp.Load(GameModel.Instance.GetFaceItemConfig(), panelTemp.type.ToString());
                    break;
                case ShopType.Head:
                    panelTemp.Load(GameModel.Instance.GetHeadItemConfig(), panelTemp.type.ToString());
                    break;
                case ShopType.Neck:
                    panelTemp.Load(GameModel.Instance.GetNeckItemConfig(), panelTemp.type.ToString());
                    break;
                case ShopType.Wings:
                    panelTemp.Load(GameModel.Instance.GetWingItemConfig(), panelTemp.type.ToString());
                    break;
            }

            // Panels start hidden; SelectSlotItem activates only the one being shown.
            panels[i].gameObject.SetActive(false);
            listPanelLoader.Add(panelTemp);
        }

        graphicRaycaster = transform.parent.GetComponent<GraphicRaycaster>();
    }
    #endregion

    #region CLOTH CONTAIN AND RANDOM
    /// <summary>
    /// Looks up an item by id in the panel for the given type, using panel indices 0 Head, 1 Face,
    /// 2 Neck, 3 Wings; returns null when the id is absent or the type is unmatched.
    /// </summary>
    public ClothShopItem GetItemWithID(string idItem, TypeItem typeItem)
    {
        ClothShopItem itemResult = null;

        switch (typeItem)
        {
            case TypeItem.Head:
                itemResult = listPanelLoader[0].listClothItem.Find(items => items.mID == idItem);
                break;
            
            case TypeItem.Face:
                itemResult = listPanelLoader[1].listClothItem.Find(items => items.mID == idItem);
                break;
            
            case TypeItem.Neck:
                itemResult = listPanelLoader[2].listClothItem.Find(items => items.mID == idItem);
                break;
            
            case TypeItem.Wings:
                itemResult = listPanelLoader[3].listClothItem.Find(items => items.mID == idItem);
                break;

            default:
                break;
        }

        return itemResult;
    }

    /// <summary>
    /// Picks a random featured "priority_cloth" entry of the given rarity that the player neither
    /// holds in inventory nor has on any cat, and resolves it to a shop item. Returns null when
    /// nothing is featured, the feature window has expired, or every candidate is already owned or
    /// worn. Each rejected candidate is removed so the loop ends after at most one pass over the
    /// list.
    /// </summary>
    public ClothShopItem GetPriorityCloth(ShopItemRare rarelity)
    {
        ClothShopItem result = null;

        List<ShopItemProperty> allItems = new List<ShopItemProperty>();

        switch (rarelity)
        {
            case ShopItemRare.common:
                allItems = GameModel.Instance.GetItemsFeatureShop("priority_cloth", ShopItemRare.common);
                break;

            case ShopItemRare.legendary:
                allItems = GameModel.Instance.GetItemsFeatureShop("priority_cloth", ShopItemRare.legendary);
                break;

            case ShopItemRare.rare:
                allItems = GameModel.Instance.GetItemsFeatureShop("priority_cloth", ShopItemRare.rare);
                break;

            default:
                break;
        }

        if(allItems.Count == 0)
        {
            return null;
        }

        if (IsClothesValidToPrioritize(allItems))
        {
            int index = 0;
            while (allItems.Count > 0)
            {
                index = UnityEngine.Random.Range(0, allItems.Count);

                if (IsUsersHavePriorityCloth(allItems[index]))
                {
                    // The entry's Name must spell a TypeItem member exactly, because Enum.Parse
                    // turns it into the slot type for the lookup.
                    result = GetItemWithID(allItems[index].PriorityItem, (TypeItem)Enum.Parse(typeof(TypeItem), allItems[index].Name));

                    return result;
                }

                allItems.RemoveAt(index);
            }
        }

        return null;
    }

    /// <summary>
    /// Joins the featured ids into a signature such as "hat01|scarf02|" and checks it against the
    /// signature saved for this rarity in PlayerPrefs. A new signature is saved with the current
    /// UTC ticks and starts a fresh window, so the method returns true. The same signature returns
    /// false once PriorityDays have passed, for example 4 days elapsed against a PriorityDays of 3.
    /// </summary>
    private bool IsClothesValidToPrioritize(List<ShopItemProperty> items)
    {
        string current = string.Empty;

        for (int i = 0; i < items.Count; i++)
        {
            // Any non-empty list leaves at least one '|' in the signature, so the empty check
            // below only matters for an empty list.
            current += items[i].PriorityItem + "|";
        }

        if (string.IsNullOrEmpty(current))
        {
            return false;
        }

        string cachedCloth = string.Empty;
        DateTime cachedTime = DateTime.MinValue;

        // Rare values 1, 2 and 3 each keep their own signature and timestamp; for any other value
        // nothing is read or written and the method ends up returning true.
        switch (items[0].Rare)
        {
            case 1:
                // The "None" default means the first call for a rarity never matches, so it always
                // saves and starts the window.
                cachedCloth = PlayerPrefs.GetString("CommonPriorityCloth", "None");
                cachedTime = new DateTime(long.Parse(PlayerPrefs.GetString("CommonPriorityClothDate", "0")));
                break;
           
            case 2:
                cachedCloth = PlayerPrefs.GetString("RarePriorityCloth", "None");
                cachedTime = new DateTime(long.Parse(PlayerPrefs.GetString("RarePriorityClothDate", "0")));
                break;
            
            case 3:
                cachedCloth = PlayerPrefs.GetString("LegendPriorityCloth", "None");
                cachedTime = new DateTime(long.Parse(PlayerPrefs.GetString("LegendPriorityClothDate", "0")));
                break;
            
            default:
                break;
        }

        if (current == cachedCloth)
        { 
            if ((DateTime.UtcNow - cachedTime).TotalDays >= items[0].PriorityDays)
            {
                return false;
            }
        }

        if (current != cachedCloth)
        {
            cachedCloth = current;
            cachedTime = DateTime.UtcNow;

            switch (items[0].Rare)
            {
                case 1:
                    PlayerPrefs.SetString("CommonPriorityCloth", cachedCloth);
                    PlayerPrefs.SetString("CommonPriorityClothDate", cachedTime.Ticks.ToString());
                    break;

                case 2:
                    PlayerPrefs.SetString("RarePriorityCloth", cachedCloth);
                    PlayerPrefs.SetString("RarePriorityClothDate", cachedTime.Ticks.ToString());
                    break;

                case 3:
                    PlayerPrefs.SetString("LegendPriorityCloth", cachedCloth);
                    PlayerPrefs.SetString("LegendPriorityClothDate", cachedTime.Ticks.ToString());
                    break;

                default:
                    break;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns true only when the player's inventory count for the item is not above zero and no
    /// cat has it equipped in the matching slot; either "Wing" or "Wings" is accepted for the wing
    /// slot.
    /// </summary>
    private bool IsUsersHavePriorityCloth(ShopItemProperty item)
    {
        if(PlayerData.Current.cloths[item.Name].ContainsKey(item.PriorityItem) && PlayerData.Current.cloths[item.Name][item.PriorityItem] > 0)
        {
            return false;
        }

        for (int i = 0; i < PlayerData.Current.cats.Count; i++)
        {
            switch (item.Name)
            {
                case "Head":
                    if (PlayerData.Current.cats[i].clothHead == item.PriorityItem)
                    {
                        return false;
                    }
                    break;
                case "Face":
                    if (PlayerData.Current.cats[i].clothFace == item.PriorityItem)
                    {
                        return false;
                    }
                    break;
                case "Neck":
                    if (PlayerData.Current.cats[i].clothNeck == item.PriorityItem)
                    {
                        return false;
                    }
                    break;

                case "Wing":
                case "Wings":
                    if (PlayerData.Current.cats[i].clothWings == item.PriorityItem)
                    {
                        return false;
                    }
                    break;
                default:
                    break;
            }
        }

        return true;
    }

    /// <summary>
    /// Chooses how GetRandomItem compares an item's unlock level with levelMax: at most, exactly,
    /// or above it.
    /// </summary>
    public enum GetValue
    {
        Smaller,
        Equal,
        Bigger
    }

    /// <summary>
    /// Declaration order differs from the panel indices, so every switch maps each member to its
    /// panel explicitly rather than casting to int.
    /// </summary>
    public enum TypeItem
    {
        Head,
        Neck,
        Wings,
        Face
    }

    /// <summary>
    /// Builds candidates from the chosen slot's panel by comparing unlock level with levelMax. When
    /// none match, it lowers levelMax by one and retries, stopping after the pass at level 0. It
    /// then draws random candidates, removing each as drawn, until one is not in DontGetItems or
    /// the pool runs out. Example: Equal with levelMax 3 and no level-3 items tries 3, then 2; the
    /// first level with items fills the pool.
    /// </summary>
    public ClothShopItem GetRandomItem(int levelMax, TypeItem typeItemLoad, GetValue getValueType, List<ClothShopItem> DontGetItems)
    {
        ClothShopItem itemResult = null;
        itemRandom.Clear();

        switch (typeItemLoad)
        {
            case TypeItem.Head:
                while (itemRandom.Count == 0)
                {
                    switch (getValueType)
                    {
                        case GetValue.Smaller:
                            itemRandom = listPanelLoader[0].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel <= levelMax);
                            break;

                        case GetValue.Equal:
                            itemRandom = listPanelLoader[0].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel == levelMax);
                            break;

                        case GetValue.Bigger:
                            itemRandom = listPanelLoader[0].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel > levelMax);
                            break;

                        default:
                            break;
                    }
                    
                    levelMax--;
                    // This break leaves the retry loop, not the switch, so a pool that is still
                    // empty falls through to return null.
                    if (levelMax < 0)
                    {
                        break;
                    }
                }

                break;

            case TypeItem.Face:
                while (itemRandom.Count == 0)
                {
                    switch (getValueType)
                    {
                        case GetValue.Smaller:
                            itemRandom = listPanelLoader[1].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel <= levelMax);
                            break;

                        case GetValue.Equal:
                            itemRandom = listPanelLoader[1].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel == levelMax);
                            break;

                        case GetValue.Bigger:
                            itemRandom = listPanelLoader[1].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel > levelMax);
                            break;

                        default:
                            break;
                    }
                    
                    levelMax--;
                    if (levelMax < 0)
                    {
                        break;
                    }
                }

                break;

            case TypeItem.Neck:
                while (itemRandom.Count == 0)
                {
                    switch (getValueType)
                    {
                        case GetValue.Smaller:
                            itemRandom = listPanelLoader[2].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel <= levelMax);
                            break;

                        case GetValue.Equal:
                            itemRandom = listPanelLoader[2].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel == levelMax);
                            break;

                        case GetValue.Bigger:
                            itemRandom = listPanelLoader[2].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel > levelMax);
                            break;

                        default:
                            break;
                    }
                    
                    levelMax--;
                    if (levelMax < 0)
                    {
                        break;
                    }
                }

                break;

            case TypeItem.Wings:
                while (itemRandom.Count == 0)
                {
                    switch (getValueType)
                    {
                        case GetValue.Smaller:
                            itemRandom = listPanelLoader[3].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel <= levelMax);
                            break;

                        case GetValue.Equal:
                            itemRandom = listPanelLoader[3].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel == levelMax);
                            break;

                        case GetValue.Bigger:
                            itemRandom = listPanelLoader[3].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel > levelMax);
                            break;

                        default:
                            break;
                    }
                    
                    levelMax--;
                    if (levelMax < 0)
                    {
                        break;
                    }
                }

                break;

            default:
                break;
        }


        // Example: pool [A, B] with A excluded: A is drawn, removed and rejected, then B is drawn
        // and kept even though the pool is now empty, because the accepted result is set before
        // the count check.
        if (itemRandom.Count != 0)
        {
            while (itemResult == null)
            {

                itemResult = itemRandom[UnityEngine.Random.Range(0, itemRandom.Count)];
                itemRandom.Remove(itemResult);

                if (DontGetItems.Contains(itemResult))
                {
                    itemResult = null;
                }

                if(itemRandom.Count <= 0)
                {
                    break;
                }
                
            }
        }

        return itemResult;
    }

    /// <summary>
    /// Pools items from all four panels whose unlock level equals levelMax exactly, with no
    /// fallback to lower levels, then draws one not in DontGetItems the same way as the other
    /// overload, returning null if none qualifies.
    /// </summary>
    public ClothShopItem GetRandomItem(int levelMax, List<ClothShopItem> DontGetItems)
    {
        ClothShopItem itemResult = null;
        itemRandom.Clear();

        itemRandom.AddRange(listPanelLoader[0].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel == levelMax));
        itemRandom.AddRange(listPanelLoader[1].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel == levelMax));
        itemRandom.AddRange(listPanelLoader[2].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel == levelMax));
        itemRandom.AddRange(listPanelLoader[3].listClothItem.FindAll(itemsFind => itemsFind.mUnlockLevel == levelMax));

        if (itemRandom.Count != 0)
        {
            while (itemResult == null)
            {

                itemResult = itemRandom[UnityEngine.Random.Range(0, itemRandom.Count)];
                itemRandom.Remove(itemResult);

                if (DontGetItems.Contains(itemResult))
                {
                    itemResult = null;
                }

                if (itemRandom.Count <= 0)
                {
                    break;
                }

            }
        }

        return itemResult;
    }
    #endregion

    #region MANAGE MEOW
    /// <summary>
    /// Clears every slot button, including its item and price.
    /// </summary>
    void ClearSlots()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].ClearItem();
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the child count stays stable while this loop
    /// runs.
    /// </summary>
    void ClearMeowHolder()
    {
        for (int i = 0; i < meowHolder.childCount; i++)
        {
            Destroy(meowHolder.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Replaces the preview with a freshly instantiated renderer prefab loaded from Resources by
    /// skin name, puts it on the overlay sorting layer, and rebinds meowWearingHelper to it.
    /// </summary>
    void SetupMeow(MeowSkin skin)
    {
        ClearMeowHolder();

        var meowPrefab = Instantiate(Resources.Load("prefabs/ai/meowrenderer/" + skin.ToString())) as GameObject;
        // Setting the parent this way keeps the world transform, so scale and local position are
        // reset to sit exactly on the holder.
        meowPrefab.transform.parent = meowHolder;
        meowPrefab.transform.localScale = Vector3.one;
        meowPrefab.transform.localPosition = Vector3.zero;

        SpineAnimationBehaviour spine = meowPrefab.GetComponent<SpineAnimationBehaviour>();
        spine.Init();
        spine.changeSortingLayer("overlay", 1);
        meowWearingHelper = meowPrefab.GetComponent<MeowWearingHelper>();
    }

    /// <summary>
    /// Points the room at a cat and dresses the preview and slot buttons. With no initCloth the
    /// baseline is taken from the cat's current clothes; ResetAllCloth passes the existing baseline
    /// back in so Cancel can restore it. The working array is always rebuilt from the cat itself.
    /// </summary>
    public void SetUp(MeowBehaviour meow, ClothCreate[] initCloth = null)
    {
        currentMeow = meow;
        meowIndex = listMeow.IndexOf(meow);
        // A cat not found in listMeow falls back to index 0 for next/previous navigation.
        if(meowIndex < 0)
        {
            meowIndex = 0;
        }

        previousName = meow.meowProperties.name;
        txtCatName.text = meow.meowProperties.name;

        SetupMeow(currentMeow.meowProperties.skin);

        #region CLOTH
        if(initCloth == null)
        {
            oldCloth = new ClothCreate[4];

            oldCloth[0].key = "Face";
            oldCloth[0].value = currentMeow.meowProperties.clothFace;

            oldCloth[1].key = "Head";
            oldCloth[1].value = currentMeow.meowProperties.clothHead;

            oldCloth[2].key = "Wings";
            oldCloth[2].value = currentMeow.meowProperties.clothWings;

            oldCloth[3].key = "Neck";
            oldCloth[3].value = currentMeow.meowProperties.clothNeck;
        }
        else
        {
            oldCloth = initCloth;
        }

        //Default khi mở Dressing Room thì trang phục của mèo bằng với trang phục ban đầu
        currentCloth = new ClothCreate[4];

        currentCloth[0].key = "Face";
        currentCloth[0].value = currentMeow.meowProperties.clothFace;

        currentCloth[1].key = "Head";
        currentCloth[1].value = currentMeow.meowProperties.clothHead;

        currentCloth[2].key = "Wings";
        currentCloth[2].value = currentMeow.meowProperties.clothWings;

        currentCloth[3].key = "Neck";
        currentCloth[3].value = currentMeow.meowProperties.clothNeck;

        // The preview and the slots are dressed from the baseline, taking Head from index 1, Face
        // 0, Neck 3 and Wings 2 to map the array order onto slot order.
        string keyTemp = oldCloth[1].value;
        string keyTemp1 = oldCloth[0].value;
        string keyTemp2 = oldCloth[3].value;
        string keyTemp3 = oldCloth[2].value;

        if (!string.IsNullOrEmpty(keyTemp))
        {
            string realKey = keyTemp;
            // Only Head ids are cut at '#', so "cap#2" is worn and shown as "cap".
            if (keyTemp.IndexOf('#') >= 0)
            {
                realKey = keyTemp.Split('#')[0];
            }

            meowWearingHelper.SetCloth("Head", realKey);
            slots[0].SetItem(realKey, "Head");
        }
        else
        {
            slots[0].ClearItem();
        }

        if (!string.IsNullOrEmpty(keyTemp1))
        {
            meowWearingHelper.SetCloth("Face", keyTemp1);
            slots[1].SetItem(keyTemp1, "Face");
        }
        else
        {
            slots[1].ClearItem();
        }

        if (!string.IsNullOrEmpty(keyTemp2))
        {
            meowWearingHelper.SetCloth("Neck", keyTemp2);
            slots[2].SetItem(keyTemp2, "Neck");
        }
        else
        {
            slots[2].ClearItem();
        }

        if (!string.IsNullOrEmpty(keyTemp3))
        {
            meowWearingHelper.SetCloth("Wings", keyTemp3);
            slots[3].SetItem(keyTemp3, "Wings");
        }
        else
        {
            slots[3].ClearItem();
        }
        #endregion
    }
    #endregion

    #region ACTION
    /// <summary>
    /// Switches the visible item panel to the given slot. With the shop open, the old panel slides
    /// out toward the side of the new type's order and the new one slides in from the other side;
    /// otherwise the panel is swapped instantly and the shop opens. Reselecting the open tab does
    /// nothing.
    /// </summary>
    public void SelectSlotItem(ShopType type)
    {
        if (currentType == type && state == DressingRoomState.ShowShop)
        {
            return;
        }

        Singleton<SoundController>.Instance.playSound(17);
        selectedObj.DOMoveX(slots[(int)type].itemHolder.transform.position.x, 0.3f);

        if (state == DressingRoomState.ShowShop)
        {
            // Moving to a higher type pushes the current panel out to the left and brings the new
            // one in from the right; moving lower does the reverse.
            if (currentType < type)
            {
                panels[(int)currentType].DOAnchorPosX(PANEL_SHOP_LEFT_POS_X, panelSwitchDuration).OnComplete( ()=> { panels[(int)lastType].gameObject.SetActive(false); });
                panels[(int)type].anchoredPosition = new Vector2(PANEL_SHOP_RIGHT_POS_X, panels[(int)type].anchoredPosition.y);
                panels[(int)type].gameObject.SetActive(true);
                panels[(int)type].DOAnchorPosX(PANEL_SHOP_IDLE_POS_X, panelSwitchDuration);
            }
            else
            {
                panels[(int)currentType].DOAnchorPosX(PANEL_SHOP_RIGHT_POS_X, panelSwitchDuration).OnComplete(() => { panels[(int)lastType].gameObject.SetActive(false); });
                panels[(int)type].anchoredPosition = new Vector2(PANEL_SHOP_LEFT_POS_X, panels[(int)type].anchoredPosition.y);
                panels[(int)type].gameObject.SetActive(true);
                panels[(int)type].DOAnchorPosX(PANEL_SHOP_IDLE_POS_X, panelSwitchDuration);
            }

        }
        else
        {
            panels[(int)currentType].gameObject.SetActive(false);
            panels[(int)type].gameObject.SetActive(true);
            panels[(int)type].anchoredPosition = new Vector2(PANEL_SHOP_IDLE_POS_X, panels[(int)type].anchoredPosition.y);
            ShowShop();
        }

        // lastType is set here before the 0.4 s slide finishes, so the OnComplete callbacks above
        // hide the panel that just left.
        lastType = currentType;
        currentType = type;
        CurrentPanel.UpdateListStatus();
        CurrentPanel.UpdateName(CurrentSlot);
    }

    /// <summary>
    /// Does the same type bookkeeping and panel refresh as SelectSlotItem, without sound, highlight
    /// movement or panel animation.
    /// </summary>
    public void SelectSlot(ShopType type)
    {
        lastType = currentType;
        currentType = type;
        CurrentPanel.UpdateListStatus();
        CurrentPanel.UpdateName(CurrentSlot);
    }

    /// <summary>
    /// Redresses the current cat from the stored baseline, discarding any try-ons.
    /// </summary>
    public void ResetAllCloth()
    {
        SetUp(currentMeow, oldCloth);
    }

    /// <summary>
    /// Sets the current slot's price and immediately retotals so the cost labels and buttons
    /// follow.
    /// </summary>
    public void SetPriceTag(int price, bool useDiamond)
    {
        CurrentSlot.SetPriceTag(price, useDiamond);
        UpdateCost();
    }

    /// <summary>
    /// Sums coin and diamond prices over all slots and shows each label only when its total is
    /// above zero. If anything costs money, Close drops away and Buy/Cancel slide in; if both
    /// totals are zero, the reverse happens. DOKill stops tweens still running so a quick change in
    /// either direction does not fight an earlier slide.
    /// </summary>
    public void UpdateCost()
    {
        coinCost = 0;
        diamondCost = 0;
        txtCoinCost.transform.parent.gameObject.SetActive(false);
        txtDiamondCost.transform.parent.gameObject.SetActive(false);

        for (int i = 0; i < slots.Length; i++)
        {
            coinCost += slots[i].coinCost;
            diamondCost += slots[i].diamondCost;
        }

        txtCoinCost.text = coinCost.ToString();
        txtDiamondCost.text = diamondCost.ToString();

        if (coinCost > 0)
        {
            txtCoinCost.transform.parent.gameObject.SetActive(true);
        }

        if (diamondCost > 0)
        {
            txtDiamondCost.transform.parent.gameObject.SetActive(true);
        }
        if (coinCost > 0 || diamondCost > 0)
        {
            btnBuy.DOKill();
            btnCancel.DOKill();
            btnClose.DOKill();

            btnClose.DOAnchorPosY(BUTTON_CLOSE_BOT_POS_Y, 0.3f);
            btnBuy.DOAnchorPosX(BUTTON_BUY_IDLE_POS_X, 0.34f).SetEase(Ease.OutBack);
            btnCancel.DOAnchorPosX(BUTTON_CANCEL_IDLE_POS_X, 0.34f).SetEase(Ease.OutBack);
        }

        if(coinCost == 0 && diamondCost == 0)
        {
            btnBuy.DOKill();
            btnCancel.DOKill();
            btnClose.DOKill();

            btnBuy.DOAnchorPosX(BUTTON_BUY_RIGHT_POS_X, 0.3f).SetEase(Ease.InBack);
            btnCancel.DOAnchorPosX(BUTTON_CANCEL_LEFT_POST_X, 0.3f).SetEase(Ease.InBack);
            btnClose.DOAnchorPosY(BUTTON_CLOSE_IDLE_POS_Y, 0.5f);
        }
    }

    /// <summary>
    /// Equips an item on the cat in the world. The item currently in that slot goes back to the
    /// panel inventory, the new id is written to the cat's properties, and the cat reloads that
    /// slot. When isOwned is set, one unit is taken from the owned item in the scroll list and the
    /// current slot's price is cleared, since nothing has to be paid for it.
    /// </summary>
    public void ChangeCloth(string type, string id, bool isOwned, bool isBuyNew)
    {
        string keyTemp = string.Empty;
        switch (type)
        {
            case "Head":
                keyTemp = currentMeow.meowProperties.clothHead;
                break;
            case "Face":
                keyTemp = currentMeow.meowProperties.clothFace;
                break;
            case "Wings":
                keyTemp = currentMeow.meowProperties.clothWings;
                break;
            case "Neck":
                keyTemp = currentMeow.meowProperties.clothNeck;
                break;
            default:
                break;
        }

        if (!string.IsNullOrEmpty(keyTemp))
        {
            PanelItemBehaviour.Instance.returnClothToPanel(type, keyTemp, true);
            PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
        }

        switch (type)
        {
            case "Head":
                currentMeow.meowProperties.clothHead = id;
                break;
            case "Face":
                currentMeow.meowProperties.clothFace = id;
                break;
            case "Wings":
                currentMeow.meowProperties.clothWings = id;
                break;
            case "Neck":
                currentMeow.meowProperties.clothNeck = id;
                break;
        }

        // Wings are disabled before the new id is applied to the cat.
        if (type == "Wings")
        {
            currentMeow.DisableWing();
        }

        currentMeow.SetCloth(type, id);

        if (isOwned)
        {
            ClothItemBehaviour itemTemp = (ClothItemBehaviour)PanelItemBehaviour.Instance.scrollRect.GetItem(type, id);

            if (itemTemp != null)
            {
                itemTemp.substractQuatity(1);
            }

            CurrentSlot.ClearPrice();
            UpdateCost();
        }
    }
    
    /// <summary>
    /// True only when the item's id matches what the current cat wears in the slot named by the
    /// item's type; false for null input, no cat, or an unknown type.
    /// </summary>
    public bool IsWearing(ClothShopItem item)
    {
        if (item != null && currentMeow != null)
        {
            switch (item.mType)
            {
                case "Head":
                    return item.mID == currentMeow.meowProperties.clothHead;
                case ("Face"):
                    return item.mID == currentMeow.meowProperties.clothFace;
                case "Wings":
                    return item.mID == currentMeow.meowProperties.clothWings;
                case "Neck":
                    return item.mID == currentMeow.meowProperties.clothNeck;
                default:
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Takes the item off the cat in the world, returning it to the panel inventory and blanking
    /// the slot in the cat's properties. Wings are turned off through DisableWing, while other
    /// slots are reset through the cat's own wearing helper.
    /// </summary>
    public void ReturnClothToPanel(string type)
    {
        string keyTemp = string.Empty;
        switch (type)
        {
            case "Head":
                keyTemp = currentMeow.meowProperties.clothHead;
                break;
            case "Face":
                keyTemp = currentMeow.meowProperties.clothFace;
                break;
            case "Wings":
                keyTemp = currentMeow.meowProperties.clothWings;
                break;
            case "Neck":
                keyTemp = currentMeow.meowProperties.clothNeck;
                break;
            default:
                break;
        }

        if (!string.IsNullOrEmpty(keyTemp))
        {
            PanelItemBehaviour.Instance.returnClothToPanel(type, keyTemp, true);
            PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
        }

        switch (type)
        {
            case "Head":
                currentMeow.meowProperties.clothHead = string.Empty;
                break;
            case "Face":
                currentMeow.meowProperties.clothFace = string.Empty;
                break;
            case "Wings":
                currentMeow.meowProperties.clothWings = string.Empty;
                break;
            case "Neck":
                currentMeow.meowProperties.clothNeck = string.Empty;
                break;
            default:
                break;
        }

        if (type == "Wings")
        {
            currentMeow.DisableWing();
        }
        else
        {
            currentMeow.meowWearingHelper.ResetCloth(type);
        }
    }

    //Reset slot 
    public void UnDress(ShopType type)
    {
        // Empties the slot on the preview first and recomputes the cost, then strips the world cat
        // through ReturnClothToPanel.
        slots[(int)type].ClearItem();
        listPanelLoader[(int)type].UpdateName(slots[(int)type]);
        if (type == ShopType.Wings)
        {
            meowWearingHelper.ResetWings();
        }
        else
        {
            meowWearingHelper.ResetCloth(type.ToString());
        }
        UpdateCost();
        listPanelLoader[(int)type].UpdateSelected();

        ReturnClothToPanel(type.ToString());

        // Both the baseline and the working entry are blanked, so a later Cancel does not put the
        // removed item back; the indices follow the Face, Head, Wings, Neck array order.
        switch (type)
        {
            case ShopType.Face:
                oldCloth[0].value = string.Empty;
                currentCloth[0].value = string.Empty;
                break;
            case ShopType.Head:
                oldCloth[1].value = string.Empty;
                currentCloth[1].value = string.Empty;
                break;
            case ShopType.Neck:
                oldCloth[3].value = string.Empty;
                currentCloth[3].value = string.Empty;
                break;
            case ShopType.Wings:
                oldCloth[2].value = string.Empty;
                currentCloth[2].value = string.Empty;
                break;
            default:
                break;
        }
        Singleton<SoundController>.Instance.playButtonSound();
    }
    #endregion

    #region STATE
    /// <summary>
    /// Opens the bottom strip for a cat: closes any simulation message, clears and redresses the
    /// slots, and slides the room up to the strip position. The preview model and shop buttons stay
    /// hidden until ShowShop. Calling again for the cat already shown in AppearPanel does nothing.
    /// </summary>
    public void ShowPanel(MeowBehaviour meow)
    {
        if (state == DressingRoomState.AppearPanel && this.currentMeow != null &&  this.currentMeow == meow)
        {
            return;
        }

        MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelMessage();

        txtCatName.gameObject.SetActive(true);

        ClearSlots();

        currentMeow = meow;
        SetUp(currentMeow);

        // The sound plays only when opening from hidden, not when switching cats while the strip
        // is already up.
        if (state == DressingRoomState.Disappear)
        {
            Singleton<SoundController>.Instance.playSound(17);
        }

        state = DressingRoomState.AppearPanel;

        meowHolder.gameObject.SetActive(false);
        rectTransform.DOAnchorPosY(DRESSING_ROOM_BOT_APPEAR_POS_Y, panelUpDuration);

        //hide
        allButton.SetActive(false);
        selectedObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slides the strip out and restores the main UI only when in AppearPanel; the optional
    /// callback runs when the slide finishes.
    /// </summary>
    public void HidePanel(TweenCallback callback = null)
    {

        if (state != DressingRoomState.AppearPanel)
        {
            return;
        }

        state = DressingRoomState.Disappear;        
        Singleton<SoundController>.Instance.playSound(17);
        rectTransform.DOAnchorPosY(DRESSING_ROOM_BOT_DISAPPEAR_POS_Y, panelUpDuration).OnComplete(callback);

        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowMissionUI();
    }

    /// <summary>
    /// Expands to the full shop over twice the strip duration, refreshing button labels and panel
    /// scroll positions and hiding the main UI. The preview cat appears with a smoke puff only when
    /// the slide completes.
    /// </summary>
    public void ShowShop()
    {
        ReloadLanguage();
        state = DressingRoomState.ShowShop;

        txtCatName.gameObject.SetActive(false);
        rectTransform.DOAnchorPosY(DRESSING_ROOM_SHOW_SHOP, panelUpDuration * 2).OnComplete(() =>{
            ShowSmokeEffect();
            meowHolder.gameObject.SetActive(true);
        });

        allButton.SetActive(true);
        selectedObj.gameObject.SetActive(true);
        for (int i = 0; i < listPanelLoader.Count; i++)
        {
            listPanelLoader[i].UpdateContentPosition();
        }
        Singleton<SoundController>.Instance.playSound(17);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.HideMissionUI();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);

        MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
    }

    /// <summary>
    /// Closes the full shop only from ShowShop. The preview is removed at once behind a smoke puff,
    /// while slots, costs and the open panel are cleared when the slide-out completes. The main UI
    /// and missions come back only when no acquired rewards are pending.
    /// </summary>
    public void HideShop()
    {
        if (state != DressingRoomState.ShowShop)
        {
            return;
        }

        state = DressingRoomState.Disappear;

        meowHolder.gameObject.SetActive(false);
        ShowSmokeEffect();
        ClearMeowHolder();
        Singleton<SoundController>.Instance.playSound(17);
        rectTransform.DOAnchorPosY(DRESSING_ROOM_BOT_DISAPPEAR_POS_Y, panelUpDuration * 2).OnComplete(() =>
        {
            allButton.SetActive(false);
            ClearSlots();
            UpdateCost();
            panels[(int)currentType].gameObject.SetActive(false);

            if (PlayerData.Current.rewardAcquired == null || PlayerData.Current.rewardAcquired.Count == 0)
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowMissionUI();
            }
        });
    }


    /// <summary>
    /// Places a pooled smoke effect at the preview, at double scale and on overlay sorting order 2,
    /// one above the preview model's order 1, so it draws over the cat.
    /// </summary>
    public void ShowSmokeEffect()
    {
        GameObject effSmoke = MonoSingleton<EffectPool>.Instance.getFromPool(EffectPool.effectsIndex.smoke);
        effSmoke.transform.position = meowHolder.position;
        effSmoke.transform.localScale = Vector3.one * 2f;
        effSmoke.transform.rotation = Quaternion.identity;
        SpineAnimationBehaviour skeleton = effSmoke.GetComponent<SpineAnimationBehaviour>();
        skeleton.Init();
        skeleton.changeSortingLayer("overlay", 2);
    }
    #endregion

    #region BUTTON FUNCTION
    /// <summary>
    /// Checks coins before diamonds, so a player short on both sees only the coin dialog.
    /// </summary>
    public void OnTouchBuy()
    {
        //go to shop to buy if user doesnt have enough resources
        if (coinCost > PlayerData.Current.coin)
        {
            OnNotEnoughCoin();
        }
        else if (diamondCost > PlayerData.Current.diamond)
        {
            OnNotEnoughDiamond();
        }
        else
        {
            Singleton<SoundController>.Instance.playButtonSound();

            //IMPORTANT::: Change value in player data
            OnBuySuccess();
        }
    }

    /// <summary>
    /// Charges the totals, writes the working outfit to the cat, and reloads its clothes. Checked
    /// slots get light animations staggered by 0.4 s (0, 0.4, 0.8 s for three slots) and have their
    /// prices zeroed, so the following UpdateCost hides the buy bar.
    /// </summary>
    void OnBuySuccess()
    {
        PlayerData.Current.coin -= coinCost;
        PlayerData.Current.diamond -= diamondCost;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);

        AnalyticManager.Instance.SendReceiptCash(coinCost, diamondCost, PlayerData.Current.coin, PlayerData.Current.diamond);


        // currentCloth uses Face, Head, Wings, Neck at indices 0 to 3.
        currentMeow.meowProperties.clothFace = currentCloth[0].value;
        currentMeow.meowProperties.clothHead = currentCloth[1].value;
        currentMeow.meowProperties.clothWings = currentCloth[2].value;
        currentMeow.meowProperties.clothNeck = currentCloth[3].value;

        currentMeow.ReloadClothes();

        float delay = 0;
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].HasChecked())
            {
                stringBuilder.Append("Shop").Append(slots[i].itemType).Append(".").Append(slots[i].itemId);
                AnalyticManager.Instance.SendBuyClothes(stringBuilder.ToString());
                AnalyticManager.Instance.SetClothesShopPurchasedEvent(stringBuilder.ToString(), PlayerData.Current.Level, coinCost, diamondCost, PlayerData.Current.coin, PlayerData.Current.diamond);
                slots[i].PlayLightAnimDelay(delay);
                delay += 0.4f;
                slots[i].coinCost = 0;
                slots[i].diamondCost = 0;
            }
        }

        UpdateCost();

        // Each replaced baseline item goes back to the panel inventory, and then the baseline
        // takes the bought value so a later Cancel keeps the purchase.
        for (int i = 0; i < currentCloth.Length; i++)
        {
            if (oldCloth[i].value != string.Empty && oldCloth[i].value != currentCloth[i].value)
            {
                PanelItemBehaviour.Instance.returnClothToPanel(currentCloth[i].key, oldCloth[i].value, true);
                PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
            }
            oldCloth[i].value = currentCloth[i].value;
        }

        for (int i = 0; i < listPanelLoader.Count; i++)
        {
            listPanelLoader[i].UpdateListStatus();
        }
        // Saved only after currency, clothes and inventory are all updated.
        PlayerData.Save();
        Singleton<SoundController>.Instance.playSound(36);
    }

    /// <summary>
    /// Blocks the room while a not-enough-coins dialog is up; every way out re-enables the UI, and
    /// the yes path does so only when the opened coin shop closes.
    /// </summary>
    private void OnNotEnoughCoin()
    {
        DisableUI();
        AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC, () => 
        { 
            MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Coin, () => 
            {
                EnableUI();
            }, () =>
            {
                // This callback, the third given to OpenShop, tags the coin shop's source for this
                // purchase.
                MoreCoins.Instance.source = "PURCHASE_CLOTHES";
            });
        }, () => 
        { 
            EnableUI();
        }, () =>
        {
            EnableUI();
        }, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW, 4, "overlay");
    }

    /// <summary>
    /// Same flow as the coin case, but opens the diamond shop and sets the in-app purchase source
    /// for unlocking clothes.
    /// </summary>
    private void OnNotEnoughDiamond()
    {
        DisableUI();
        AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, () => 
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, () => 
            {
                EnableUI();
            }, () =>
            {
                IAPController.SetIAPSource("UNLOCK_CLOTHES", "NONE");
            });
        }, () =>
        {
            EnableUI();
        }, () => 
        {
            EnableUI();
        }, Singleton<GameText>.Instance.TEXT_DIALOG_YES, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW, 4, "overlay");
    }

    /// <summary>
    /// Restores the baseline outfit and clears every slot's price, so UpdateCost drops the totals
    /// to zero and brings Close back.
    /// </summary>
    public void OnTouchCancel()
    {
        ResetAllCloth();
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].ClearPrice();
        }
        UpdateCost();
        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnTouchClose()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        HideShop();
    }

    /// <summary>
    /// Cycles forward through listMeow, wrapping from the last cat to the first (with three cats,
    /// index 2 becomes 0), then redresses and reprices the current slot.
    /// </summary>
    public void OnTouchNextMeow()
    {
        ShowSmokeEffect();

        meowIndex++;
        if (meowIndex >= listMeow.Count)
        {
            meowIndex = 0;
        }

        SetUp(listMeow[meowIndex]);
        CurrentPanel.UpdateListStatus();
        CurrentPanel.UpdateName(CurrentSlot);
        CurrentSlot.ClearPrice();
        UpdateCost();

        Singleton<SoundController>.Instance.playButtonSound();
    }

    /// <summary>
    /// Cycles backward, wrapping from index 0 to the last cat, for example to 2 with three cats.
    /// </summary>
    public void OnTouchPrevMeow()
    {
        ShowSmokeEffect();

        meowIndex--;
        if (meowIndex < 0)
        {
            meowIndex = listMeow.Count - 1;
        }
        SetUp(listMeow[meowIndex]);

        CurrentPanel.UpdateListStatus();
        CurrentPanel.UpdateName(CurrentSlot);
        CurrentSlot.ClearPrice();
        UpdateCost();

        Singleton<SoundController>.Instance.playButtonSound();
    }

    /// <summary>
    /// OnChangeValue runs first so a cleared field is refilled with previousName before the text is
    /// copied to the cat and its info bar is refreshed.
    /// </summary>
    public void OnRenameDone()
    {
        OnChangeValue(txtCatName.text);
        if (currentMeow != null || txtCatName.text.Length > 0)
        {
            currentMeow.meowProperties.name = txtCatName.text;
            currentMeow.UpdateBarInfo();
        }
    }

    public void OnChangeValue(string value)
    {
        if (string.IsNullOrEmpty(value) || value.Length == 0)
        {
            txtCatName.text = previousName;
        }
    }

    /// <summary>
    /// Lifts the black overlay's canvas to sorting order 3 and stops this room from receiving
    /// touches while a dialog is shown; EnableUI reverses both and shows the HUD.
    /// </summary>
    public void DisableUI()
    {
        Canvas canvasTemp = MonoSingleton<SimulationInstanceBehaviour>.Instance.black.transform.parent.GetComponent<Canvas>();
        canvasTemp.sortingOrder = 3;
        graphicRaycaster.enabled = false;
    }

    public void EnableUI()
    {
        Canvas canvasTemp = MonoSingleton<SimulationInstanceBehaviour>.Instance.black.transform.parent.GetComponent<Canvas>();
        canvasTemp.sortingOrder = 0;
        graphicRaycaster.enabled = true;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Looks up each button's child Text only on the first call and caches it, then reapplies
    /// localized labels to the buttons and all panels.
    /// </summary>
    private void ReloadLanguage()
    {
        if (txtBuy == null)
        {
            txtBuy = btnBuy.GetComponentInChildren<Text>();
        }
        if (txtClose == null)
        {
            txtClose = btnClose.GetComponentInChildren<Text>();
        }
        if (txtCancel == null)
        {
            txtCancel = btnCancel.GetComponentInChildren<Text>();
        }

        txtBuy.text = Singleton<GameText>.Instance.TEXT_DIALOG_BUY;
        txtCancel.text = Singleton<GameText>.Instance.TEXT_DRESSING_ROOM_CANCEL;
        txtClose.text = Singleton<GameText>.Instance.TEXT_PREFAB_CLOTH_SHOP_CLOSE;

        for (int i = 0; i < listPanelLoader.Count; i++)
        {
            listPanelLoader[i].ReloadLanguage();
        }
    }
}
