/*
 * Lets a piece of cat clothing be dragged from the panel onto a cat in the current garden.
 * beginDrag uses the shared clone logic and clears the item's new-item notice, and endDrag then
 * routes the drop to equipped, panel, donation or ground. On the ground the clone's position is
 * tested against colliders tagged cat. A hit on a cat of the current garden swaps the cloth in
 * that slot, returns any previous cloth to the panel and takes one from this item's quantity.
 * updateStatus keeps the panel list in step and removes the entry when the count reaches zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClothItemBehaviour : EquipableItem, IPointerDownHandler
{
    /// <summary>
    /// Filled by SetUp from a ShopItemProperty; mRate is the integer Rare cast to MeowRate.
    /// </summary>
    public MeowRate mRate;
    public string itemName;
    public GameObject icon;
    public string wingType;

    protected override void endDragOnGround()
    {
        ClothItemBehaviour c = (ClothItemBehaviour)mDraggingItem;
        // A z of 10 with a zero direction makes the raycast a point test at the clone's x and y.
        Vector3 endPoint = new Vector3(c.transform.position.x, c.transform.position.y, 10);

        RaycastHit2D hit = Physics2D.Raycast(endPoint, Vector2.zero);

        // Anything other than a collider tagged cat sends the cloth back to the panel.
        if (hit.collider == null || hit.transform.tag != "cat" )
        {
            endDragOnPanel();
            return;
        }

        MeowBehaviour m = hit.transform.GetComponent<MeowBehaviour>();
        // A cat whose gardenIndex differs from the current garden is rejected the same way.
        if (SimulationInstanceBehaviour.Instance.currentGarden.mIndex != m.meowProperties.gardenIndex)
        {
            endDragOnPanel();
            return;
        }

        // The slot is chosen by mType; a type other than Head, Face, Wings or Neck leaves
        // lastCloth empty and changes no property.
        string lastCloth = string.Empty;

        // check if there fur currently worn on the meow
        switch (c.mType)
        {
            case "Head": lastCloth = m.meowProperties.clothHead; break;
            case "Face": lastCloth = m.meowProperties.clothFace; break;
            case "Wings": lastCloth = m.meowProperties.clothWings; break;
            case "Neck": lastCloth = m.meowProperties.clothNeck; break;
        }

        // if there is any cloth return it back the panel
        if (lastCloth != string.Empty)
        {
            // The removed cloth goes back to the panel before the new id is written.
            PanelItemBehaviour.Instance.returnClothToPanel(c.mType, lastCloth);
            PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
        }
        // update ke playerdata nya
        switch (c.mType)
        {
            case "Head": m.meowProperties.clothHead = c.mID; break;
            case "Face": m.meowProperties.clothFace = c.mID; break;
            case "Wings": m.meowProperties.clothWings = c.mID; break;
            case "Neck": m.meowProperties.clothNeck = c.mID; break;
        }

        // Wings are cleared with DisableWing before the new wing is set.
        if (c.mType == "Wings")
        {
            m.DisableWing();
        }
        m.SetCloth(c.mType, c.mID);
        // Subtracts from this panel entry, not the clone; at zero, updateStatus removes the entry
        // from the list.
        substractQuatity(1);
        PanelItemBehaviour.Instance.UpdateTabQuantity();
        m.ShowTalkText(GameUtils.RandomInArray(Singleton<GameText>.Instance.MEOW_CLOTH_SPEECH), false);
        m.GetStateMachine().ChangeState<MeowChangeClothState>();
        Object.Destroy(mDraggingItem.gameObject);
        PanelItemBehaviour.Instance.scrollRect.IsStartDrag = false;

        if (SimulationInstanceBehaviour.Instance.IsInFirstTimesTutorialPhaseThree())
        {
            SimulationInstanceBehaviour.Instance.FinishFirstTimeTutorialPart();
        }
        
        Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();

    }

    /// <summary>
    /// An equip drop uses one item, then runs the normal panel cleanup to destroy the clone.
    /// </summary>
    protected override void endDragOnEquipped()
    {
        substractQuatity(1);
        endDragOnPanel();
        PanelItemBehaviour.Instance.UpdateTabQuantity();
    }

    protected override void endDragOnPanel()
    {
        base.endDragOnPanel();
        if (SimulationInstanceBehaviour.Instance.IsInFirstTimesTutorialPhaseThree())
        {
            SimulationInstanceBehaviour.Instance.IsResetFirstTimesTutorialDragCat = true;
        }
    }
    
    public void Init(int quatity, ShopItemProperty prop)
    {
        Init(quatity);
        SetUp(prop);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        beginDrag();
    }

    protected override void beginDrag()
    {
        base.beginDrag();
        if (SimulationInstanceBehaviour.Instance.IsInFirstTimesTutorialPhaseThree())
        {
            SimulationInstanceBehaviour.Instance.IsFirstTimesTutorialStartDragCat = true;
        }
        // The notice is also cleared in PlayerData. Any exception from the nested lookup, such as
        // a missing type or id, is discarded so the drag still goes on.
        if (notice.activeSelf == true)
        {
            notice.SetActive(false);
            try
            {
                PlayerData.Current.listClothNotice[mType][mID] = 0;
            }
            catch(System.Exception) { }
        }
    }

    /// <summary>
    /// Uses the same routing as EquipableItem.endDrag with visitor-dialog handling added; an
    /// equipped drop re-enables the dialog without checking the donate box.
    /// </summary>
    protected override void endDrag()
    {
        endReset();
        if (!PanelItemBehaviour.Instance.scrollRect.IsStartDrag)
        {
            if (SimulationInstanceBehaviour.Instance.IsInFirstTimesTutorialPhaseThree())
            {
                SimulationInstanceBehaviour.Instance.IsResetFirstTimesTutorialDragCat = true;
            }
            destroyDragObject();
            return;
        }
        if (mDraggingItem.isEquiped) { 
            Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
            endDragOnEquipped(); return; }
        if (mDraggingItem.isDropOnPanel)           {
            if (SimulationInstanceBehaviour.Instance.DonateBox == null ||
                 SimulationInstanceBehaviour.Instance.DonateBox.gameObject.activeSelf == false)
            {
                Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
            }

            endDragOnPanel(); return; }
        if (mDraggingItem.isDonated)
        {
            endDragOnDonateBox();

            return;
        }
        endDragOnGround();
        if (SimulationInstanceBehaviour.Instance.DonateBox == null ||
            SimulationInstanceBehaviour.Instance.DonateBox.gameObject.activeSelf == false)
        {
            Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
        }
    }

    protected override void updateStatus()
    {
        // For example, a quantity of 1 becomes 0 after one subtraction and removes the entry,
        // while 3 becomes 2 and only updates the shown count.
        if (mQuatity <= 0)
        {
            PanelItemBehaviour.Instance.scrollRect.removeClothFromList(this);
        }
        else
        {
            PanelItemBehaviour.Instance.scrollRect.updateCloth(mType, mID, mQuatity);
        }
    }

    public override void substractQuatity(int val)
    {
        base.substractQuatity(val);
        PanelItemBehaviour.Instance.scrollRect.updateNumOfItem();
    }
    
    public void SetUp(ShopItemProperty prop)
    {
        mID = prop.Id;
        mType = prop.Type.ToString();
        itemName = prop.Name;
        mRate = (MeowRate)prop.Rare;
        wingType = prop.WingType;
        SetImage(mType, mID);
    }


    /// <summary>
    /// Any suffix after the first # is dropped before the sprite loads, so an id a#b loads a. The
    /// icon is centred under icon at 0.8 scale.
    /// </summary>
    public void SetImage(string type, string id, float maxSize = 1.5f)
    {
        if (id.IndexOf('#') >= 0)
        {
            var variansuffix = id.Split('#');
            id = variansuffix[0];
        }

        var iconItem = Singleton<LoadSprite>.Instance.LoadItem(id, type);
        iconItem.transform.SetParent(icon.transform);

        iconItem.transform.localPosition = Vector3.zero;
        iconItem.transform.localScale = Vector3.one * 0.8f;
    }
}
