/*
 * Horizontal item panel built on Unity's ScrollRect that keeps cat, cloth and effect items in one
 * itemList and mirrors them in the player data collections handed to init. Each create or insert
 * helper instantiates an item prefab from Resources and adds it to the list; the public add,
 * insert and remove methods then call updateListItem to lay the row out again and update the
 * matching collection, mCats, mCloths with mClothList, or mEffects with mEffectList. Dragging can
 * be switched off, which also ends a drag in progress. Totals are recounted into numOfItem and
 * shown through the panel singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectBehaviour : ScrollRect {
    /// <summary>
    /// Gap in content units left before the first item and between neighbours; Init sets it to 40.
    /// </summary>
    float mOffset;
    /// <summary>
    /// Total shown by the panel: one per cat item plus the quantity of every other item,
    /// recalculated by updateNumOfItem.
    /// </summary>
    int numOfItem;
    public List<Item> itemList = new List<Item> ();
    public List<MeowProperties> mCats;
    /// <summary>
    /// Food quantities by type, written only through updateFoods.
    /// </summary>
    public Dictionary<string, int> mFoods;
    /// <summary>
    /// Cloth quantities keyed first by cloth type and then by id.
    /// </summary>
    public Dictionary<string, Dictionary<string,int>> mCloths;
    /// <summary>
    /// Display order of cloths as pairs, index 0 the type and index 1 the id, matching the keys of
    /// mCloths.
    /// </summary>
    public List<string[]> mClothList;
    public Dictionary<string, int> mEffects;
    /// <summary>
    /// Display order of effect ids; each id is also a key in mEffects and a prefab name under the
    /// effect folder.
    /// </summary>
    public List<string> mEffectList;
    /// <summary>
    /// Pointer data of the latest drag frame, kept so disableDrag can end that drag; OnEndDrag
    /// clears it.
    /// </summary>
    PointerEventData LastEventData;
    bool isDragable = true;
    RectTransform rect;
    /// <summary>
    /// Size of this view's own RectTransform, so rect must be set by Init before it is read or
    /// written.
    /// </summary>
    public Vector2 mSize {
        get { return rect.sizeDelta; }
        set { rect.sizeDelta = value; }
    }
    Vector2 tempVec;

    /// <summary>
    /// This class sets it when a drag begins and never clears it.
    /// </summary>
    public bool IsStartDrag;
    // Use this for initialization
    public void init (List<MeowProperties> cats, Dictionary<string, Dictionary<string,int>> cloths, Dictionary<string, int> effects, List<string[]> clothList, List<string> effectList) {
        // Init replaces itemList with a new empty list and sets the view size before the loops
        // below fill the list.
        Init ();

        // The collections are stored by reference, so later add, insert and remove calls change
        // the same objects the caller passed in.
        mCats = cats;
        mCloths = cloths;
        mEffects = effects;
        mClothList = clothList;
        mEffectList = effectList;

        // Cats are built first, then cloths in clothList order with quantities read from cloths,
        // then effects in effectList order with quantities read from effects; an entry whose build
        // throws, such as a pair with no quantity in cloths, is skipped and the rest still load.
        for (int i = 0; i < mCats.Count; i++) {
            try {
                MeowProperties prop = mCats[i];
                createCat (ref itemList, prop);
            } catch {
            }
        }

        for (int i = 0; i < clothList.Count; i++) {
            try {
                createClothItem (ref itemList, clothList[i][0], clothList[i][1], cloths[clothList[i][0]][clothList[i][1]]);
            } catch {
            }
        }

        for (int i = 0; i < effectList.Count; i++) {
            try {
                createEffect (ref itemList, effectList[i], effects[effectList[i]]);
            } catch {
            }
        }
        updateListItem (itemList);
        updateNumOfItem ();
    }

    /// <summary>
    /// Picks the view width from the camera's aspect, width over height: 815 at 0.7 or above,
    /// otherwise 655, keeping the current height.
    /// </summary>
    public void Init () {
        itemList = new List<Item> ();
        rect = GetComponent<RectTransform> ();
        if (Camera.main.aspect >= 0.7f) {
            mSize = new Vector2 (815, mSize.y);
        } else {
            mSize = new Vector2 (655, mSize.y);
        }
        mOffset = 40f;
    }
    /// <summary>
    /// Only the part of the id before the first '#', trimmed, is used to look up the shop item,
    /// while the full id is stored as mID.
    /// </summary>
    void createClothItem (ref List<Item> items, string type, string id, int quatity) {
        string temp = id;
        if (temp.IndexOf ('#') >= 0) {
            temp = temp.Split ('#')[0];
        }
        GameObject itemObj = Instantiate (Resources.Load ("prefabs/simulation/ware/cloth/ClothItem")) as GameObject;
        ClothItemBehaviour item = itemObj.GetComponent<ClothItemBehaviour> ();
        item.Init (quatity, GameModel.Instance.getShopItemWithId (temp.Trim (), type));
        item.mID = id;
        // The notice is shown only when the saved flag for this type and id is 1; a missing type
        // or id throws here and leaves the notice as the prefab set it.
        try {
            if (PlayerData.Current.listClothNotice[type][id] == 1) {
                item.notice.SetActive (true);
            }
        } catch (System.Exception) {
        }
        items.Add (item);
    }
    void createCat (ref List<Item> items, MeowProperties prop) {
        GameObject itemObj = Instantiate (Resources.Load ("prefabs/simulation/ware/cat/MeowItem")) as GameObject;
        CatItemBehaviour item = itemObj.GetComponent<CatItemBehaviour> ();
        item.Init (prop);
        // Only the cat whose id is 0 gets its notice shown.
        if (prop.id == 0) {
            item.notice.SetActive (true);
        } else {
            item.notice.SetActive (false);
        }
        items.Add (item);
    }
    void createEffect (ref List<Item> items, string id, int quatity) {
        GameObject itemObj = Instantiate (Resources.Load ("prefabs/simulation/ware/effect/" + id)) as GameObject;
        Item item = itemObj.GetComponent<Item> ();
        item.Init (quatity);
        items.Add (item);
    }

    /// <summary>
    /// Same build as createClothItem but inserted at index, without trimming the looked-up id and
    /// without reading the notice flag.
    /// </summary>
    void insertCloth (ref List<Item> items, string type, string id, int quatity, int index) {
        GameObject itemObj = Instantiate (Resources.Load ("prefabs/simulation/ware/cloth/ClothItem")) as GameObject;
        ClothItemBehaviour item = itemObj.GetComponent<ClothItemBehaviour> ();
        string temp = id;

        temp = temp.Split ('#')[0];
        ShopItemProperty prop = GameModel.Instance.getShopItemWithId (temp, type);
        item.Init (quatity, prop);
        item.mID = id;
        items.Insert (index, item);
    }
    /// <summary>
    /// Only non-zero ids get their notice hidden; for id 0 the prefab's notice state is left as it
    /// is.
    /// </summary>
    void insertCat (ref List<Item> items, MeowProperties meowProp, int index) {
        GameObject itemObj = Instantiate (Resources.Load ("prefabs/simulation/ware/cat/MeowItem")) as GameObject;
        CatItemBehaviour item = itemObj.GetComponent<CatItemBehaviour> ();
        item.Init (meowProp);
        if (meowProp.id != 0) {
            item.notice.SetActive (false);
        }
        items.Insert (index, item);
    }
    void insertEffect (ref List<Item> items, string id, int quatity, int index) {
        GameObject itemObj = Instantiate (Resources.Load ("prefabs/simulation/ware/effect/" + id)) as GameObject;
        Item item = itemObj.GetComponent<Item> ();
        item.Init (quatity);
        items.Insert (index, item);
    }

    /// <summary>
    /// An index outside the list returns null instead of throwing.
    /// </summary>
    public Item getItem (int index) {
        if (index < 0 || index >= itemList.Count)
            return null;
        return itemList[index];
    }
    /// <summary>
    /// Hides every item except the one at exceptIndex; the default of -1 hides them all.
    /// </summary>
    public void disableAllItem (int exceptIndex = -1) {
        for (int i = 0; i < itemList.Count; i++) {
            if (exceptIndex == -1 || i != exceptIndex)
                itemList[i].gameObject.SetActive (false);
        }
    }
    public void disableBlockRaycastAll () {
        for (int i = 0; i < itemList.Count; i++) {
            itemList[i].disableBlockRayCast ();
        }
    }
    public void EnableBlockRaycastAll () {
        for (int i = 0; i < itemList.Count; i++) {
            itemList[i].enableBlockRayCast ();
        }
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so the objects can still exist briefly after
    /// the list is emptied.
    /// </summary>
    public void clearAllItemInList () {
        for (int i = 0; i < itemList.Count; i++) {
            Destroy (itemList[i].gameObject);
        }
        itemList.Clear ();
    }

    public void setUpItemListWithFirstCatItem () {
        // Destroys the old views and clears the list.
        clearAllItemInList ();
        // The loop breaks after its first pass, so only the first cat of mCats is shown; an empty
        // mCats leaves the list empty.
        foreach (MeowProperties item in mCats) {
            createCat (ref itemList, item);
            break;
        }
        setUpItemList (itemList);
    }

    public void setUpItemListWithFirstClothItem () {
        clearAllItemInList ();
        bool flag = false;
        // The inner break takes the first id of a type and flag stops the outer loop, so types
        // with no ids are passed over and exactly one cloth is shown if any exists; dictionary
        // order decides which.
        foreach (KeyValuePair <string, Dictionary<string, int>> subData in mCloths) {
            foreach (KeyValuePair <string, int> subCloth in subData.Value) {
                createClothItem (ref itemList, subData.Key, subCloth.Key, subCloth.Value);
                flag = true;
                break;
            }
            if (flag)
                break;
        }
        setUpItemList (itemList);
    }

    public void setUpItemList (List<Item> list) {
        updateListItem (list);
        updateNumOfItem ();
    }

    /// <summary>
    /// The base handler is called directly because the override would now return early, so this
    /// path does not clear LastEventData.
    /// </summary>
    public void disableDrag () {
        isDragable = false;
        if (LastEventData == null)
            return;
        base.OnEndDrag (LastEventData);
    }

    public void enableDrag () {
        isDragable = true;

    }

    Item createItem (string type) {
        GameObject obj = Instantiate (Resources.Load ("prefabs/simulation/ware/item/" + type)) as GameObject;
        return obj.GetComponent<Item> ();
    }

    Item createCat (string type) {
        GameObject obj = Instantiate (Resources.Load ("prefabs/simulation/ware/cat/MeowItem")) as GameObject;
        return obj.GetComponent<Item> ();
    }

    /// <summary>
    /// Example: two cat items and one effect of quantity 3 give 2 + 3 = 5.
    /// </summary>
    public void updateNumOfItem () {
        numOfItem = 0;
        foreach (Item item in itemList) {
            if (item.tag == "catitem") {
                numOfItem++;
            } else {
                numOfItem += item.mQuatity;
            }
        }
        PanelItemBehaviour.Instance.updateCurrentNumOfItemText ();
    }

    //Cat Handle
    void addCatToLast (CatItemBehaviour catItem) {
        // The view goes to the end of itemList and the properties to the end of mCats.
        createCat (ref itemList, catItem.meowProp);
        updateListItem (itemList);
        mCats.Add (catItem.meowProp);
    }
    public void addCatToFirst (MeowProperties prop) {
        // createCat appends the view to the end of itemList, while the properties go to the front
        // of mCats.
        createCat (ref itemList, prop);
        updateListItem (itemList);
        mCats.Insert (0, prop);
    }
    /// <summary>
    /// Adds one to the first item with this id, of any type; an unknown id does nothing.
    /// </summary>
    public void addCatToList (string itemID) {
        Item item = GetItem (itemList, itemID);
        if (item == null)
            return;

        item.addQuatity (1);
        item.updateQuatity ();
    }

    /// <summary>
    /// The new cat view goes before the first item, hidden ones included, whose world x is greater
    /// than worldpos.x, so a drop lands between its neighbours; if there is none it goes last.
    /// </summary>
    public void insertCatToList (CatItemBehaviour catItem, Vector3 worldpos) {
        for (int i = 0; i < itemList.Count; i++) {
            if (worldpos.x < itemList[i].transform.position.x) {
                insertCat (ref itemList, catItem.meowProp, i);
                updateListItem (itemList);
                mCats.Add (catItem.meowProp);
                return;
            }
        }
        addCatToLast (catItem);
    }

    /// <summary>
    /// Same search as the overload above, but with no item to the right it falls back to
    /// addCatToFirst, which still appends the view at the end.
    /// </summary>
    public void insertCatToList (MeowProperties meoProp, Vector3 worldpos) {
        foreach (Item cat in itemList) {
            if (worldpos.x < cat.transform.position.x) {
                insertCat (ref itemList, meoProp, itemList.IndexOf (cat));
                updateListItem (itemList);
                mCats.Add (meoProp);
                return;
            }
        }
        addCatToFirst (meoProp);
    }

    /// <summary>
    /// With destroy set to false only the list entries are removed and the GameObject stays alive.
    /// </summary>
    public void removeCatFromList (CatItemBehaviour catItem, bool destroy = true) {
        if (itemList.Contains (catItem)) {
            itemList.Remove (catItem);
        }
        mCats.Remove (catItem.meowProp);
        updateListItem (itemList);
        if (destroy)
            Destroy (catItem.gameObject);
    }

    // Cloth Handle
    public void addClothToList (string type, string id, int quatity = 1) {
        // Matches both type and id; an unknown pair does nothing.
        Item item = GetItem (itemList, type, id);
        if (item == null)
            return;
        item.addQuatity (quatity);
        item.updateQuatity ();
    }
    /// <summary>
    /// Puts the view at the front, passes mCloths[type] to SafeAddDictionary, which needs that type
    /// to exist or the indexer throws, and moves the pair to the front of mClothList after removing
    /// every earlier copy.
    /// </summary>
    public void insertClothToFirst (string type, string id, int quatity = 1) {
        insertCloth (ref itemList, type, id, quatity, 0);
        updateListItem (itemList);
        Dictionary<string, int> list = mCloths[type];
        AppManager.SafeAddDictionary (ref list, id, quatity);
        removeClothFromClothList (type, id);
        mClothList.Insert (0, new string[] { type, id });
    }
    /// <summary>
    /// count is the number of visible items already passed, which is the matching position in
    /// mClothList; hidden items and any beyond mClothList's size are skipped. Example: visible
    /// cloths at x 1, 3 and 5 with worldpos.x 4 insert at index 2 in both lists.
    /// </summary>
    public void insertClothToList (string type, string id, Vector3 worldpos, int quatity = 1) {
        int count = 0;
        for (int i = 0; i < itemList.Count; i++) {
            if (!itemList[i].gameObject.activeSelf || count >= mClothList.Count) {
                continue;
            }
            if (worldpos.x < itemList[i].transform.position.x) {
                insertCloth (ref itemList, type, id, quatity, i);
                updateListItem (itemList);
                Dictionary<string, int> list = mCloths[type];
                AppManager.SafeAddDictionary (ref list, id, quatity);
                mClothList.Insert (count, new string[] { type, id });
                return;
            }
            count++;
        }
        // With no visible item to the right of the drop, the cloth goes to the front.
        insertClothToFirst (type, id, quatity);
    }

    public void removeClothFromClothList (string type, string id) {
        if (mClothList.Count <= 0)
            return;
        // Walks backwards so RemoveAt does not shift entries still to be checked; every matching
        // pair, duplicates included, is removed.
        for (int i = mClothList.Count - 1; i >= 0; i--) {
            if (mClothList[i][0] == type && mClothList[i][1] == id) {
                mClothList.RemoveAt (i);
            }
        }
    }

    /// <summary>
    /// Removes the view, its quantity entry and every order entry for this cloth, then destroys the
    /// view and lays the row out again.
    /// </summary>
    public void removeClothFromList (ClothItemBehaviour clothItem) {
        if (itemList.Contains (clothItem)) {
            itemList.Remove (clothItem);
        }
        if (mCloths.ContainsKey (clothItem.mType) && mCloths[clothItem.mType].ContainsKey (clothItem.mID)) {
            mCloths[clothItem.mType].Remove (clothItem.mID);
        }
        removeClothFromClothList (clothItem.mType, clothItem.mID);

        Destroy (clothItem.gameObject);
        updateListItem (itemList);
    }

    /// <summary>
    /// Only turns notices on from saved flags of 1, choosing the table by tag; none are turned off,
    /// and a missing key throws inside the try and leaves that item as it was.
    /// </summary>
    public void updateNotice () {
        for (int i = 0; i < itemList.Count; i++) {
            Item item = itemList[i];
            string tag = item.gameObject.tag;
            if (tag == "clothitem") {
                try {
                    if (PlayerData.Current.listClothNotice[item.mType][item.mID] == 1) {
                        item.notice.SetActive (true);
                    }
                } catch (System.Exception) {
                }
            } else if (tag == "effectitem") {
                try {
                    if (PlayerData.Current.listEffectNotice[item.mID] == 1) {
                        item.notice.SetActive (true);
                    }
                } catch (System.Exception) {
                }
            }
        }
    }
    // Effect
    void removeEffectFromList (string id) {
        // Removes every copy of id from mEffectList, walking backwards so removal does not skip
        // entries.
        if (mEffectList.Count <= 0)
            return;
        for (int i = mEffectList.Count - 1; i >= 0; i--) {
            if (mEffectList[i] == id) {
                mEffectList.RemoveAt (i);
            }
        }
    }

    void addEffectToLast (string id, int quatity = 1) {
        createEffect (ref itemList, id, quatity);
        updateListItem (itemList);
        AppManager.SafeAddDictionary (ref mEffects, id, quatity);
    }
    /// <summary>
    /// Puts the view at the front and moves id to the front of mEffectList after dropping any
    /// earlier copies.
    /// </summary>
    void insertEffectToFirst (string id, int quatity = 1) {
        insertEffect (ref itemList, id, quatity, 0);
        updateListItem (itemList);
        AppManager.SafeAddDictionary (ref mEffects, id, quatity);
        removeEffectFromList (id);
        mEffectList.Insert (0, id);
    }

    /// <summary>
    /// Looks up by id only and adds the quantity; an unknown id does nothing.
    /// </summary>
    public void addEffectToList (string id, int quatity = 1) {
        Item item = GetItem (itemList, id);
        if (item == null)
            return;
        item.addQuatity (quatity);
        item.updateQuatity ();
    }

    /// <summary>
    /// Same index mapping as insertClothToList, counting visible items against mEffectList; with no
    /// visible item to the right the effect goes to the front.
    /// </summary>
    public void insertEffectToList (string id, Vector3 worldpos, int quatity = 1) {
        int count = 0;
        for (int i = 0; i < itemList.Count; i++) {
            if (!itemList[i].gameObject.activeSelf || count >= mEffectList.Count) {
                continue;
            }
            if (worldpos.x < itemList[i].transform.position.x) {
                insertEffect (ref itemList, id, quatity, i);
                updateListItem (itemList);
                AppManager.SafeAddDictionary (ref mEffects, id, quatity);
                mEffectList.Insert (count, id);
                return;
            }
            count++;
        }
        insertEffectToFirst (id, quatity);
    }

    /// <summary>
    /// Removes the view, its mEffects entry and every copy of its id in mEffectList, then destroys
    /// it and lays the row out again.
    /// </summary>
    public void removeEffectFromList (Item effectItem) {
        if (itemList.Contains (effectItem)) {
            itemList.Remove (effectItem);
        }
        if (mEffects.ContainsKey (effectItem.mID)) {
            mEffects.Remove (effectItem.mID);
        }
        removeEffectFromList (effectItem.mID);
        Destroy (effectItem.gameObject);
        updateListItem (itemList);
    }

    /// <summary>
    /// The view width is the requested width capped at the parent's width times aspect over 0.75,
    /// and the content is at least as wide as the view. Example: parent 1000 at aspect 0.6 caps at
    /// 800, so width 1200 gives view 800 and content 1200, and width 500 gives 500 for both.
    /// </summary>
    public void updateContentWidth (float width) {
        float canvasWidth = transform.parent.GetComponent<RectTransform> ().sizeDelta.x;
        canvasWidth = canvasWidth * Camera.main.aspect / 0.75f;
        tempVec = mSize;
        tempVec.x = width < canvasWidth ? width : canvasWidth;
        mSize = tempVec;
        tempVec = content.sizeDelta;
        tempVec.x = Mathf.Max (width, mSize.x);
        content.sizeDelta = tempVec;
    }
    public void showListItemByType (List<string> types) {
        // Every item is shown again and the scroll reset to the start before filtering; width
        // starts at one gap and each kept item adds its width plus a gap.
        reactiveAll ();
        content.anchoredPosition = Vector2.zero;
        float width = mOffset;
        for (int i = 0; i < itemList.Count; i++) {
            string tag = itemList[i].gameObject.tag;
            if (types.IndexOf (tag) < 0) {
                itemList[i].gameObject.SetActive (false);
            } else {
                width += itemList[i].mWidth + mOffset;
            }
        }
        // The content fits the shown items and their gaps, and they are laid out again without
        // the hidden ones.
        updateContentWidth (width);
        updateListItem (itemList);
    }
    /// <summary>
    /// Each cat item counts as one and items of other tags add their quantity; a tag with no items
    /// gives 0.
    /// </summary>
    public int getQuantityOfItemByType (string type) {
        int temp = 0;
        for (int i = 0; i < itemList.Count; i++) {
            string tag = itemList[i].gameObject.tag;
            if (tag.Equals (type)) {
                if (type == "catitem") {
                    temp += 1;
                } else {
                    temp += itemList[i].mQuatity;
                }
            }
        }
        return temp;
    }

    /// <summary>
    /// Rebuilds the panel from the current player data collections.
    /// </summary>
    public void RefreshAll () {
        init (PlayerData.Current.cats, PlayerData.Current.cloths, PlayerData.Current.effects, PlayerData.Current.clothsList, PlayerData.Current.effectsList);
    }

    /// <summary>
    /// Makes every item visible; the layout is not recomputed here.
    /// </summary>
    public void reactiveAll () {
        float width = 0;
        for (int i = 0; i < itemList.Count; i++) {
            itemList[i].gameObject.SetActive (true);
            width += itemList[i].mWidth;
        }
    }

    public void updateListItem (List<Item> items) {
        // Tab counts and the total are refreshed even when the list is empty.
        PanelItemBehaviour.Instance.UpdateTabQuantity ();
        updateNumOfItem ();
        if (items.Count == 0)
            return;
        float width = 0;
        tempVec = content.anchoredPosition;
        // The first item starts one gap in from minus half the content width.
        tempVec.x = (-content.sizeDelta.x / 2) + mOffset;
        foreach (Item item in items) {
            // Detaching and reattaching puts each item last under content, so the child order
            // follows the list.
            item.transform.SetParent (null);
            item.transform.SetParent (content.transform);
            item.transform.localScale = Vector3.one;
            // Each item is centred half its width past the cursor, then the cursor moves by the
            // other half plus the gap. Example: gap 40 and widths 100 give centres 90 and 230 from
            // the left edge.
            // A hidden item takes no place in the row.
            if (!item.gameObject.activeSelf)
                continue;
            tempVec.x += item.mWidth / 2;
            item.mPosition = tempVec;
            tempVec.x += item.mWidth / 2 + mOffset;
            width += item.mWidth;
        }
    }

    /// <summary>
    /// These overwrite a stored quantity; updateCloth needs mCloths to already hold the type.
    /// </summary>
    public void updateFoods (string type, int quatity) {
        mFoods[type] = quatity;
    }
    public void updateCloth (string type, string id, int quatity) {
        mCloths[type][id] = quatity;
    }
    public void updateEffect (string type, int quatity) {
        mEffects[type] = quatity;
    }

    public bool IsDragable () {
        return isDragable;
    }

    /// <summary>
    /// When type is left at its default, any item with the id matches; otherwise both type and id
    /// must match. Null entries are skipped.
    /// </summary>
    public bool IsItemInList (string id, string type = "") {
        if (itemList == null) {
            itemList = new List<Item> ();
        }
        foreach (Item item in itemList) {
            if (item != null) {
                if (type != string.Empty) {
                    if (item.mType == type && item.mID == id) {
                        return true;
                    }
                } else {
                    if (item.mID == id) {
                        return true;
                    }
                }
            }

        }
        return false;
    }

    public override void OnDrag (PointerEventData eventData) {
        if (!isDragable) {
            return;
        }
        // Drag events are ignored while dragging is disabled, and the latest one is kept for
        // disableDrag.
        LastEventData = eventData;
        base.OnDrag (eventData);
    }
    public override void OnBeginDrag (PointerEventData eventData) {
        if (!isDragable) {
            return;
        }
        IsStartDrag = true;
        base.OnBeginDrag (eventData);
    }
    public override void OnEndDrag (PointerEventData eventData) {
        // While dragging is disabled this returns before LastEventData is cleared.
        if (!isDragable) {
            return;
        }
        base.OnEndDrag (eventData);
        LastEventData = null;
    }

    public int getNumOfItemInList () {
        return numOfItem;
    }

    /// <summary>
    /// Returns the first item with this id of any type, or null.
    /// </summary>
    public Item GetItem (List<Item> list, string itemid) {
        foreach (Item item in list) {
            if (item.mID == itemid) {
                return item;
            }
        }
        return null;
    }

    public Item GetItem (List<Item> list, string type, string itemid) {
        foreach (Item item in list) {
            if (item.mType == type && item.mID == itemid) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Same search as the overload above, but always over itemList.
    /// </summary>
    public Item GetItem (string type, string itemid) {
        foreach (Item item in itemList) {
            if (item.mType == type && item.mID == itemid) {
                return item;
            }
        }
        return null;
    }
}
