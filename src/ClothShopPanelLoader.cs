/*
 * Builds a horizontally scrolling cloth shop list for one ShopType and drives the dressing room
 * when a slot is picked. Load copies shop configs into ClothShopItem records, sorts them with
 * ClothShopItemBasedComparer and instantiates the first batch of slot prefabs. OnEndDrag
 * instantiates further batches as the user scrolls. After each batch, owned, worn and currently
 * selected slots are moved to the front of the content. Picking a slot goes through ShowItem,
 * which updates the name label, the price tag, the worn cloth and the shared DressingRoomBehaviour
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArabicSupport;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

using Component = UnityEngine.Component;

public class ClothShopPanelLoader : MonoBehaviour
{
    #region inspector

    /// <summary>
    /// Its int value indexes DressingRoomBehaviour slots, and it selects the Wings and Neck special
    /// cases below.
    /// </summary>
    public ShopType type;
    /// <summary>
    /// Parent for instantiated slot prefabs; its anchored x position and width decide when
    /// OnEndDrag loads more.
    /// </summary>
    public RectTransform content;
    public Text itemName;
    /// <summary>
    /// UpdateName makes this interactable only when the shown item has a non-empty id.
    /// </summary>
    public Button btnUndress;

    #endregion

    #region private member

    [HideInInspector]
    public List<ClothShopItem> listClothItem;
    /// <summary>
    /// One entry per instantiated slot in load order; moving slots among siblings does not change
    /// this order.
    /// </summary>
    public List<ClothShopSlot> listClothSlot;
    /// <summary>
    /// Subset of listClothSlot whose items are MathThreeOnly; these start hidden and are
    /// reactivated only by UpdateOwnedFirst or UpdateItemInMathThreeOnly.
    /// </summary>
    public List<ClothShopSlot> listClothSlotMatchThree;


    //user to know which item will in the next preload
    private int nextIndexToPreload = 0;
    /// <summary>
    /// Count of items instantiated so far, which is also the index LazyLoad resumes from.
    /// </summary>
    private int currentIndexItemLoaded = 0;

    private Text txtUndress;

    /// <summary>
    /// Visible items per LazyLoad batch; hidden match-three-only items stretch a batch beyond this.
    /// </summary>
    private int numOfItemLoadAtSameTime = 10;

    #endregion

    #region mono

    void Start()
    {
    }

    #endregion

    #region - data load -

    public void Load(ItemInShopconfig[] configs, string type)
    {
        listClothItem = new List<ClothShopItem>();
        listClothSlot = new List<ClothShopSlot>();
        listClothSlotMatchThree = new List<ClothShopSlot>();

        // Each config's itemCalled is copied field by field into a new ClothShopItem; Rare is cast
        // to ShopItemRare and Type is stored as its string form, which later code compares with
        // strings such as "Head".
        foreach (ItemInShopconfig config in configs)
        {
            ShopItemProperty itemCalled = config.itemCalled;
            var item = new ClothShopItem();
            item.mCurrency = itemCalled.Currency;
            item.mCost = itemCalled.Cost;
            item.mID = itemCalled.Id;
            item.mName = itemCalled.Name;
            item.mType = itemCalled.Type.ToString();
            item.mRate = (ShopItemRare)itemCalled.Rare;
            item.mWingType = itemCalled.WingType;
            item.mUnlockLevel = itemCalled.UnlockLevel;
            item.mFeaturedType = itemCalled.FeaturedType;
            item.isFeaturedItem = itemCalled.IsFeaturedItem;
            item.Featured = itemCalled.Featured;
            item.available = itemCalled.Available;

            listClothItem.Add(item);
        }

        Comparison<ClothShopItem> comparison = new ClothShopItemBasedComparer().Compare;

        // Sorting before LazyLoad makes batches follow comparer order. List.Sort is not stable, so
        // items the comparer calls equal may come out in any order.
        listClothItem.Sort(comparison);

        LazyLoad(type);
    }

    /// <summary>
    /// Instantiates the next batch starting at currentIndexItemLoaded, then reorders every loaded
    /// slot.
    /// </summary>
    private void LazyLoad(string type)
    {
        // Once every item is instantiated, further drags load nothing.
        if (currentIndexItemLoaded == listClothItem.Count)
        {
            return;
        }

        // Exclusive end of the batch, capped at the item count: with 25 items and 20 loaded, the
        // end is 25 rather than 30.
        nextIndexToPreload = currentIndexItemLoaded + numOfItemLoadAtSameTime;
        if (nextIndexToPreload > listClothItem.Count)
        {
            nextIndexToPreload = listClothItem.Count;
        }

        for (int i = currentIndexItemLoaded; i < nextIndexToPreload; i++)
        {
            ClothShopItem item = listClothItem[i];
            item.mIndex = i;

            GameObject child;
            // The prefab is chosen by rarity; any value without its own case uses the common
            // prefab.
            switch (item.mRate)
            {
                case ShopItemRare.common:
                    UnityEngine.Object commonSlot = Resources.Load("prefabs/simulation/ware/cloth/shop/slot/clothslot_common");
                    child = Instantiate(commonSlot, content) as GameObject;
                    break;
                case ShopItemRare.rare:
                    UnityEngine.Object rareSlot = Resources.Load("prefabs/simulation/ware/cloth/shop/slot/clothslot_rare");
                    child = Instantiate(rareSlot, content) as GameObject;
                    break;
                case ShopItemRare.legendary:
                    UnityEngine.Object legendSlot = Resources.Load("prefabs/simulation/ware/cloth/shop/slot/clothslot_legendary");
                    child = Instantiate(legendSlot, content) as GameObject;
                    break;
                default:
                    UnityEngine.Object defaultSlot = Resources.Load("prefabs/simulation/ware/cloth/shop/slot/clothslot_common");
                    child = Instantiate(defaultSlot, content) as GameObject;
                    break;
            }

            // ClothShopSlot sits on a child of the instantiated root, so reordering and activation
            // elsewhere go through transform.parent.
            ClothShopSlot slot = child.GetComponentInChildren<ClothShopSlot>();

            //load sprite Singleton
            GameObject sprite = Singleton<LoadSprite>.Instance.LoadItem(item.mID, item.mType);
            slot.Init(item, sprite, this);
            child.transform.localScale = Vector2.one;

            listClothSlot.Add(slot);

            //some items only show in expansion version & with simulation room
            if (item.available == Available.MathThreeOnly)
            {
                // Hidden items do not count toward the batch: the loop condition rereads
                // nextIndexToPreload, so raising it adds one more iteration. With a batch of 0 to
                // 10 and one hidden item, the loop runs 0 to 11, unless the end already equals the
                // item count.
                listClothSlotMatchThree.Add(slot);

                //by default we deactive match three only items
                child.SetActive(false);

                if (nextIndexToPreload < listClothItem.Count)
                {
                    nextIndexToPreload++;
                }
            }

            //preload
            currentIndexItemLoaded++;
        }

        // Runs over every loaded slot, not only this batch, so earlier slots are reordered too.
        UpdateOwnedFirst();
    }

    /// <summary>
    /// Two passes. Owned or worn slots are moved to the front and reactivated, which also reveals
    /// hidden match-three-only items the player has. Then the slot matching the dressing room's
    /// current item is marked selected and moved first. Each SetAsFirstSibling pushes to the front,
    /// so later slots end up before earlier ones and the selected slot, moved last, ends up first.
    /// </summary>
    private void UpdateOwnedFirst()
    {
        for (int i = 0; i < listClothSlot.Count; i++)
        {
            bool isWearing = Singleton<DressingRoomBehaviour>.Instance.IsWearing(listClothSlot[i].mChild);
            if (listClothSlot[i].IsOwned() || isWearing)
            {
                listClothSlot[i].transform.parent.SetAsFirstSibling();
                listClothSlot[i].transform.parent.gameObject.SetActive(true);
            }

            // Called for every slot, so slots that are not owned also refresh.
            listClothSlot[i].UpdateOwned(isWearing);
        }

        for (int i = 0; i < listClothSlot.Count; i++)
        {
            if (listClothSlot[i].mChild.mID == Singleton<DressingRoomBehaviour>.Instance.CurrentSlot.itemId)
            {
                listClothSlot[i].Selected = true;
                listClothSlot[i].transform.parent.SetAsFirstSibling();
            }
            else
            {
                listClothSlot[i].Selected = false;
            }
        }
    }

    #endregion

    #region base method

    /// <summary>
    /// Reveals a hidden match-three-only slot when it has this panel's type and is the dressing
    /// room's current item.
    /// </summary>
    private void UpdateItemInMathThreeOnly()
    {
        for (int i = 0; i < listClothSlotMatchThree.Count; i++)
        {
            if (listClothSlotMatchThree[i].mChild.mType == type.ToString() &&
                listClothSlotMatchThree[i].mChild.mID == Singleton<DressingRoomBehaviour>.Instance.CurrentSlot.itemId)
            {
                listClothSlotMatchThree[i].transform.parent.gameObject.SetActive(true);
            }
        }
    }

    //update selected
    public void UpdateSelected()
    {
        // Same selection pass as in UpdateOwnedFirst, but no slot is moved.
        for (int i = 0; i < listClothSlot.Count; i++)
        {
            if (listClothSlot[i].mChild.mID == Singleton<DressingRoomBehaviour>.Instance.CurrentSlot.itemId)
            {
                listClothSlot[i].Selected = true;
            }
            else
            {
                listClothSlot[i].Selected = false;
            }
        }
    }

    public void UpdateListStatus()
    {
        UpdateOwnedFirst();
        UpdateItemInMathThreeOnly();
    }

    /// <summary>
    /// Width is rows times 318. For example, 10 loaded items with 1 match-three-only give (10-1)/2
    /// = 4 rows, with no extra row because 10 is even, so the width is 1272. Neck adds one row and
    /// Wings removes one.
    /// </summary>
    private void UpdateContentSize()
    {
        float slotSize = 318;
        int numberOfSlotInRow = 2;

        int numberOfRow = (currentIndexItemLoaded - listClothSlotMatchThree.Count) / numberOfSlotInRow;
        if (currentIndexItemLoaded % 2 != 0)
        {
            numberOfRow++;
        }

        if (type == ShopType.Neck)
        {
            numberOfRow++;
        }

        if (type == ShopType.Wings)
        {
            numberOfRow--;
        }

        content.sizeDelta = new Vector2(numberOfRow * slotSize, 0);
    }

    public void UpdateContentPosition()
    {
        content.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Handles a slot pick in order: name label, price or wear state, worn cloth, dressing room
    /// slot, current-cloth entry, then a button sound.
    /// </summary>
    public void ShowItem(ClothShopSlot slot)
    {
        //reset wings before display
        ClothShopItem item = slot.mChild;

        if (type == ShopType.Wings)
        {
            Singleton<DressingRoomBehaviour>.Instance.meowWearingHelper.ResetWings();
        }
        UpdateName(item);
        UpdatePrice(slot);
        Singleton<DressingRoomBehaviour>.Instance.meowWearingHelper.SetCloth(item.mType, item.mID);
        UpdateCurrentSlot(item);
        // GetCurrentCloth is indexed by type: Face 0, Head 1, Wings 2, Neck 3. Any other type
        // string leaves it unchanged.
        switch (item.mType)
        {
            case "Head":
                Singleton<DressingRoomBehaviour>.Instance.GetCurrentCloth()[1].value = item.mID;
                break;

            case "Face":
                Singleton<DressingRoomBehaviour>.Instance.GetCurrentCloth()[0].value = item.mID;
                break;

            case "Wings":
                Singleton<DressingRoomBehaviour>.Instance.GetCurrentCloth()[2].value = item.mID;
                break;

            case "Neck":
                Singleton<DressingRoomBehaviour>.Instance.GetCurrentCloth()[3].value = item.mID;
                break;
        }

        Singleton<SoundController>.Instance.playButtonSound();
    }

    /// <summary>
    /// Same steps as ShowItem, without the button sound.
    /// </summary>
    public void ShowItems(ClothShopSlot slot)
    {
        //        reset wings before display
        ClothShopItem item = slot.mChild;

        if (type == ShopType.Wings)
        {
            Singleton<DressingRoomBehaviour>.Instance.meowWearingHelper.ResetWings();
        }
        UpdateName(item);
        UpdatePrice(slot);
        Singleton<DressingRoomBehaviour>.Instance.meowWearingHelper.SetCloth(item.mType, item.mID);
        UpdateCurrentSlot(item);
        switch (item.mType)
        {
            case "Head":
                Singleton<DressingRoomBehaviour>.Instance.GetCurrentCloth()[1].value = item.mID;
                break;

            case "Face":
                Singleton<DressingRoomBehaviour>.Instance.GetCurrentCloth()[0].value = item.mID;
                break;

            case "Wings":
                Singleton<DressingRoomBehaviour>.Instance.GetCurrentCloth()[2].value = item.mID;
                break;

            case "Neck":
                Singleton<DressingRoomBehaviour>.Instance.GetCurrentCloth()[3].value = item.mID;
                break;
        }
    }

    public void ShowItemWithoutPanel(string id, string types)
    {
        // First throws if no loaded slot matches, because this lookup is outside the try. Errors
        // inside the slot's ShowItem are caught and dropped.
        ClothShopSlot item = listClothSlot.First(item1 => item1.mChild.mType == types && item1.mChild.mID == id);
        try
        {
            item.ShowItem();
        }
        catch
        {
        }
    }

    public void SelectItem(ClothShopSlot item)
    {
        // Every loaded slot is cleared first, so among loaded slots only the given one stays
        // selected.
        for (int i = 0; i < listClothSlot.Count; i++)
        {
            listClothSlot[i].Selected = false;
        }

        item.Selected = true;
    }

    private void UpdateCurrentSlot(ClothShopItem item)
    {
        // slots is indexed by this panel's ShopType value.
        Singleton<DressingRoomBehaviour>.Instance.slots[(int)type].SetItem(item.mID, item.mType);
    }

    private void UpdateName(ClothShopItem item)
    {
        UpdateName(item.mID, item.mType, item.mName);
    }

    public void UpdateName(ButtonSlotBehaviour slot)
    {
        UpdateName(slot.itemId, slot.itemType);
    }

    public void UpdateName(string id, string type, string defaultName = "")
    {
        // The key is "Shop" + type + "." + id; for example, type "Head" and id "7" give
        // "ShopHead.7". An empty result falls back to defaultName.
        string nameCalled = LanguageManager.Instance.GetTextValue("Shop" + type + "." + id);
        if (!string.IsNullOrEmpty(nameCalled))
        {
            // Arabic text goes through ArabicFixer before display.
            if (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "ar")
            {
                nameCalled = ArabicFixer.Fix(nameCalled);
            }
            itemName.text = nameCalled;
        }
        else
        {
            itemName.text = defaultName;
        }

        if (string.IsNullOrEmpty(id))
        {
            btnUndress.interactable = false;
        }
        else
        {
            btnUndress.interactable = true;
        }
    }

    /// <summary>
    /// Three cases. Owned or worn items are put on through ChangeCloth instead of showing a price.
    /// Unlocked items show their cost with false. Locked items show a diamond price with true.
    /// </summary>
    private void UpdatePrice(ClothShopSlot slot)
    {
        ClothShopItem item = slot.mChild;
        if (slot.IsOwned() || Singleton<DressingRoomBehaviour>.Instance.IsWearing(slot.mChild))
        {
            Singleton<DressingRoomBehaviour>.Instance.ChangeCloth(item.mType, item.mID, true, false);
        }
        else if (PlayerData.Current.Level >= item.mUnlockLevel)
        {
            Singleton<DressingRoomBehaviour>.Instance.SetPriceTag(item.mCost, false);
        }
        else
        {
            // The clamp keeps the diamondCostByLevel index at most MAX_LEVEL; it writes back into
            // the item, so it persists.
            if (item.mUnlockLevel > GameConsts.MAX_LEVEL)
            {
                item.mUnlockLevel = GameConsts.MAX_LEVEL;
            }
            // Rarity adds 10 per step above value 1: a rarity value of 3 with a level cost of 50
            // gives 50 + 20 = 70.
            int cost = GameModel.Instance.diamondCostByLevel[item.mUnlockLevel] + ((int)item.mRate - 1) * 10;
            Singleton<DressingRoomBehaviour>.Instance.SetPriceTag(cost, true);
        }
    }

    #endregion

    #region - localization -

    public void ReloadLanguage()
    {
        if (txtUndress == null)
        {
            // The Text child is looked up once and cached.
            txtUndress = btnUndress.GetComponentInChildren<Text>();
        }
        txtUndress.text = Singleton<GameText>.Instance.TEXT_DRESSING_ROOM_UNDRESS;
    }

    #endregion


    #region - drag -

    public void OnEndDrag()
    {
        // Loads the next batch once the content has scrolled past half its width in either
        // direction; for example, a width of 1272 triggers beyond 636.
        if (Math.Abs(content.anchoredPosition.x) > content.sizeDelta.x / 2)
        {
            LazyLoad(type.ToString());
        }
    }

    #endregion

    #region - action -

    public void OnClickUnDress()
    {
        Singleton<DressingRoomBehaviour>.Instance.UnDress(type);
    }

    #endregion
}

/// <summary>
/// Orders owned before not owned, then featured before not featured, then lower unlock level, then
/// lower rarity value; it returns 0 only when all four tie.
/// </summary>
public class ClothShopItemBasedComparer : IComparer<ClothShopItem>
{
    public int Compare(ClothShopItem a, ClothShopItem b)
    {

        // When both items are owned or both are featured, the later checks decide their order.
        if (a.IsOwned && !b.IsOwned)
        {
            return -1;
        }
        if (b.IsOwned && !a.IsOwned)
        {
            return 1;
        }

        if (a.Featured && !b.Featured)
        {
            return -1;
        }
        if (b.Featured && !a.Featured)
        {
            return 1;
        }

        //order by unlock level
        if (a.mUnlockLevel < b.mUnlockLevel)
        {
            return -1;
        }
        if (a.mUnlockLevel > b.mUnlockLevel)
        {
            return 1;
        }

        //order by rarity (common>rare>legandary)
        if (a.mRate < b.mRate)
        {
            return -1;
        }
        if (a.mRate > b.mRate)
        {
            return 1;
        }
        return 0;
    }
}
