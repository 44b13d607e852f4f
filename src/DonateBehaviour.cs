/*
 * Drives a donation box that plays Spine animations, takes a dragged item, shows its reward and
 * credits it to the player. A small state machine moves in two ways. Public calls and pointer
 * handlers go through switchState, which starts the matching animation. Update polls
 * IsEndOfAnimation to move on from one-shot animations: APPEAR to IDLE, WOWAPPEAR to WOWIDLE,
 * DONATE to REOPEN to IDLE, and CANCEL to DISCONNECT. Animation events bound in Start swap the
 * text, preview the reward while an item hovers, and grant the reward for the item held in
 * mItemHolder. A cancel ends by destroying the box's parent object and running the callback given
 * to enable.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class DonateBehaviour : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{

    #region Enums

    /// <summary>
    /// IDLE, WOWIDLE and DISCONNECT have no per-frame work in Update; they change only through
    /// outside calls or when another state's animation ends.
    /// </summary>
    private enum State
    {
        APPEAR,
        IDLE,
        WOWAPPEAR,
        WOWIDLE,
        CANCEL,
        DONATE,
        REOPEN,
        DISCONNECT,
    }

    #endregion

    #region Constants

    /// <summary>
    /// Spine animation names passed to mAnim.setAnim by switchState and disable.
    /// </summary>
    private const string DONATE_APPEAR = "DonateBox_Appear";
    private const string DONATE_IDLE = "DonateBox_Idle";
    private const string DONATE_WOW_APPEAR = "DonateBox_Idle_WowAppear";
    private const string DONATE_WOW_IDLE = "DonateBox_Idle_Wow";
    private const string DONATE_CANCEL = "DonateBox_Disappear2";
    private const string DONATE_GOAWAY = "DonateBox_Disappear";
    private const string DONATE_RECEIVE_ITEM = "DonateBox_ItemAbsord";
    private const string DONATE_READY_RECEIVE_NEW_ITEM = "DonateBox_ItemAbsord2";

    /// <summary>
    /// Event names fired from inside the animations; Start binds handlers to the wow, go-away and
    /// cancel events.
    /// </summary>
    private const string EVENT_TEXT_WOW = "ChangeText_Wow";
    private const string EVENT_TEXT_CANCEL = "ChangeText_Disappear2";
    private const string EVENT_TEXT_GOAWAY = "ChangeText_Disappear";
    private const string EVENT_TEXT_REOPEN = "ChangeText_Disappear3";

    /// <summary>
    /// Diamonds previewed and shown per donated cat, against a 3% coin share for clothing and
    /// effect items.
    /// </summary>
    private const int BONUS_DIAMOND_FOR_ONE_CAT = 3;
    
    #endregion

    #region Nested Class

    #endregion

    #region Events

    #endregion

    #region Delegate

    #endregion

    #region Public Variables

    public SpineAnimationBehaviour mAnim;
    /// <summary>
    /// The donated item is reparented here; the reward code reads its first child and clear empties
    /// it.
    /// </summary>
    public Transform mItemHolder;
    public Text mText;

    /// <summary>
    /// mTextReward and mImage form the reward preview; enableReward and disableReward toggle them
    /// against mText so that only one of the two is visible.
    /// </summary>
    public Text mTextReward;
    public Image mImage;
    public Sprite sprCoin;
    public Sprite sprDiamond;
    #endregion

    #region Private Variables

    /// <summary>
    /// Starts as APPEAR, the first enum value, until enable or switchState sets it.
    /// </summary>
    private State state;
    /// <summary>
    /// Runs when a cancel finishes; when it is null, the simulation UI and food bowl are shown
    /// again instead.
    /// </summary>
    private Action mAction;

    #endregion

    #region MonoBehaviour

    // Use this for initialization
    private void Awake()
    {
    }

    /// <summary>
    /// Binds three animation events: wow previews the reward of the dragged item, go-away pays out
    /// the held item, and cancel shows the goodbye text.
    /// </summary>
    private void Start()
    {
        mAnim.Init();
        mAnim.setEventAction(EVENT_TEXT_WOW, delegate() {
            enableReward ();
            CaculateReward();
        });

        // Reads mItemHolder's first child, so it pays out only while the donated item is still
        // held; with an empty holder no reward is given.
        mAnim.setEventAction(EVENT_TEXT_GOAWAY, delegate() {
            if (mItemHolder.childCount == 0)
                return;

            Transform obj = mItemHolder.GetChild(0);
            // Both branches pay through BonusReward; the tag only picks the message, the cat
            // promise for cats and the thank-you otherwise.
            if (obj.tag == "catitem")
            {
                setTextDonateBoxCatLove();
                BonusReward();
                //Diamond
            }
            else
            {
                setTextDonateBoxThankYou();
                BonusReward();
                //Coin
            }


        });

        mAnim.setEventAction(EVENT_TEXT_CANCEL, delegate() {
            setTextDonateBoxBye();
        });

        setTextDonateBoxIntro();

    }

    // Update is called once per frame
    private void Update()
    {
        // One-shot states wait for their animation to finish before moving on; every other state
        // does nothing here.
        if (state == State.APPEAR)
        {
            updateAppearState();
        }
        else if (state == State.WOWAPPEAR)
        {
            updateWowAppearState();
        }
        else if (state == State.CANCEL)
        {
            updateCancelState();
        }
        else if (state == State.DONATE)
        {
            updateDonateState();
        }
        else if (state == State.REOPEN)
        {
            updateReopenState();
        }
    }

    private void updateAppearState()
    {
        if (mAnim.IsEndOfAnimation())
        {
            switchState(State.IDLE);
        }
    }

    private void updateWowAppearState()
    {
        if (mAnim.IsEndOfAnimation())
        {
            switchState(State.WOWIDLE);
        }
    }

    private void updateCancelState()
    {
        if (mAnim.IsEndOfAnimation())
        {
            // After the cancel animation, the held items are removed, the opening flag is cleared
            // and the parent object destroyed; then either the callback from enable runs or the
            // simulation UI and food bowl are restored.
            switchState(State.DISCONNECT);
            clear();
            destroy();
            if (mAction != null)
            {
                mAction();
            }
            else
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.gameObject.SetActive(true);
            }
        }
    }

    private void updateDonateState()
    {
        if (mAnim.IsEndOfAnimation())
        {
            // The held item is destroyed only once the receive animation has ended, then REOPEN
            // plays before returning to IDLE, ready for another item.
            clear();
            switchState(State.REOPEN);
        }
    }

    private void updateReopenState()
    {
        if (mAnim.IsEndOfAnimation())
        {
            switchState(State.IDLE);
        }
    }

    #endregion

    #region Public


    /// <summary>
    /// Starts the animation and text for the new state, then records it; WOWAPPEAR, WOWIDLE and
    /// CANCEL leave the text to the animation event handlers.
    /// </summary>
    private void switchState(State newstate)
    {
        switch (newstate)
        {
            case State.APPEAR:
                setTextDonateBoxIntro();
                mAnim.setAnim(DONATE_APPEAR, false, 0);
                break;
            case State.IDLE:
                setTextDonateBoxIntro();
                mAnim.setAnim(DONATE_IDLE, true);
                break;
            case State.WOWAPPEAR:
                mAnim.setAnim(DONATE_WOW_APPEAR, false);
                break;
            case State.WOWIDLE:
                mAnim.setAnim(DONATE_WOW_IDLE, true);
                break;

            case State.CANCEL:
                mAnim.setAnim(DONATE_CANCEL);
                break;

            case State.DONATE:
                // The text is blanked while the item is absorbed; REOPEN puts the intro back.
                mText.text = string.Empty;
                mAnim.setAnim(DONATE_RECEIVE_ITEM);
                break;

            case State.REOPEN:
                setTextDonateBoxIntro();
                mAnim.setAnim(DONATE_READY_RECEIVE_NEW_ITEM);
                break;
        }
        state = newstate;
    }

    public bool IsDonateActivated()
    {
        // Uses activeSelf, so it reports the parent's own active flag regardless of whether its
        // ancestors are active.
        return transform.parent.gameObject.activeSelf;
    }

    /// <summary>
    /// Destroys every child of mItemHolder, from last to first; Unity removes them at the end of
    /// the frame, so they still count as children until then.
    /// </summary>
    private void clear()
    {
        if (mItemHolder.childCount > 0)
        {
            for (int i = mItemHolder.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(mItemHolder.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Arms the box without starting its animation: the state is set directly, and show, which goes
    /// through switchState, plays APPEAR. The callback is kept for the end of a cancel, and the
    /// global opening flag stays set until destroy.
    /// </summary>
    public void enable(Action ac)
    {
        mAction = ac;
        state = State.APPEAR;
        GameConsts.IsOpeningDonateBox = true;
    }

    /// <summary>
    /// Resets the animation and text to the starting look before hiding the parent, so a later show
    /// starts from the intro.
    /// </summary>
    public void disable()
    {
        mAnim.setAnim(DONATE_APPEAR, false, 0);
        setTextDonateBoxIntro();
        transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the global opening flag set by enable and destroys the whole parent object, not just
    /// this component.
    /// </summary>
    private void destroy()
    {
        GameConsts.IsOpeningDonateBox = false;
        GameObject.Destroy(transform.parent.gameObject);
    }

    public void show()
    {
        switchState(State.APPEAR);
        PanelItemBehaviour.Instance.appear();
    }

    public void donateItem(Item item)
    {

        // Takes the item: any previous item is cleared, and the new one is parented to the holder,
        // centred and shrunk to 1% scale.
        clear();
        item.transform.SetParent(mItemHolder);
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one * 0.01f;
        if (item.tag == "catitem")
        {
            // A donated cat is also removed from the panel's cat list, the list is cleared and
            // refreshed, and the cat tab is reselected.
            PanelItemBehaviour.Instance.scrollRect.removeCatFromList(item.GetComponent<CatItemBehaviour>(), false);
            PanelItemBehaviour.Instance.scrollRect.clearAllItemInList();
            PanelItemBehaviour.Instance.scrollRect.RefreshAll();
            PanelItemBehaviour.Instance.OnClickTabCat();
        }

        // Tab counts are refreshed for every item type before the receive animation starts.
        PanelItemBehaviour.Instance.UpdateTabQuantity();

        switchState(State.DONATE);
    }

    /// <summary>
    /// Fills the reward preview from the item being dragged, not the held one. Clothing and effect
    /// items give 3% of their shop cost truncated to an int; for example, cost 250 gives 7.5 and
    /// shows 7. Cats show 3 diamonds. A null drag or any other tag leaves the preview as it was.
    /// </summary>
    public void CaculateReward()
    {
        Item item = PanelItemBehaviour.Instance.currentDraggingObject;
        if (item != null)
        {
            if (item.tag == "clothitem")
            {
                // Only the part of the id before the first '#' is looked up, so an id "hat#2"
                // looks up "hat".
                int gotCoin = (int)(GameModel.Instance.getShopItemWithId(item.mID.Split('#')[0], item.mType).Cost * 0.03f);
                mTextReward.text = gotCoin.ToString();
                mImage.sprite = sprCoin;
                //Coin

            }
            else if (item.tag == "effectitem")
            {
                int gotCoin = (int)(GameModel.Instance.GetItemFeatureShop(item.mID).Cost * 0.03f);
                mTextReward.text = gotCoin.ToString();
                mImage.sprite = sprCoin;

            }
            else if (item.tag == "catitem")
            {

                mTextReward.text = BONUS_DIAMOND_FOR_ONE_CAT + string.Empty;
                mImage.sprite = sprDiamond;
            }
        }

    }

    /// <summary>
    /// Credits the reward for the item in mItemHolder with the same 3% formula as the preview.
    /// Coins are added, posted through OnEarnCoins and animated; a cat adds 3 diamonds and reloads
    /// the catbook. For any tag, the coin and diamond display is then refreshed and the player data
    /// saved.
    /// </summary>
    public void BonusReward()
    {

        // The holder must have a child here; the go-away handler checks childCount before calling.
        Transform item = mItemHolder.GetChild(0);

        if (item != null)
        {
            if (item.tag == "clothitem")
            {
                ClothItemBehaviour donateItem = item.GetComponent<ClothItemBehaviour>();

                int gotCoin = (int)(GameModel.Instance.getShopItemWithId(donateItem.mID.Split('#')[0], donateItem.mType).Cost * 0.03f);

                bonusCoin(gotCoin);
                PlayerData.Current.coin += gotCoin;

                EventDispatcher.Instance.PostEvent(EventID.OnEarnCoins, gotCoin);

                //Coin

            }
            else if (item.tag == "effectitem")
            {
                Item donateItem = item.GetComponent<Item>();

                int gotCoin = (int)(GameModel.Instance.GetItemFeatureShop(donateItem.mID).Cost * 0.03f);

                bonusCoin(gotCoin);
                PlayerData.Current.coin += gotCoin;

                EventDispatcher.Instance.PostEvent(EventID.OnEarnCoins, gotCoin);

            }
            else if (item.tag == "catitem")
            {
                PlayerData.Current.diamond += 3;
                bonusDiamond(BONUS_DIAMOND_FOR_ONE_CAT);

                MonoSingleton<SimulationInstanceBehaviour>.Instance.ReloadCatbook();
            }

            MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);

            PlayerData.Save();


        }

    }

    /// <summary>
    /// Plays the coin fly effect from the camera position with at most 5 coins: a value of 3 shows
    /// 3, a value of 12 shows 5. Only the visual is capped; BonusReward credits the full amount
    /// separately.
    /// </summary>
    public void bonusCoin(int value)
    {
        if (value < 5)
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowCoinFlyEffect(Camera.main.transform.position, value, 1.0f, "top", 10);
        }
        else
        {


            MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowCoinFlyEffect(Camera.main.transform.position, 5, 1.0f, "top", 10);
        }

    }

    /// <summary>
    /// Same cap of 5 for diamonds; the 3 diamonds for a cat show all 3.
    /// </summary>
    public void bonusDiamond(int value)
    {
        if (value < 5)
        {

            MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDiamondFlyEffect(Camera.main.transform.position, value, 1.0f, "top", 10);
        }
        else
        {

            MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowDiamondFlyEffect(Camera.main.transform.position, 5, 1.0f, "top", 10);
        }

    }

    /// <summary>
    /// Cancelling ends, once its animation finishes, in destroying the box and running the enable
    /// callback.
    /// </summary>
    public void cancelDonate()
    {
        switchState(State.CANCEL);
    }

    /// <summary>
    /// Used by OnPointerEnter and OnPointerExit to switch between the hover and resting animations.
    /// </summary>
    public void wowDonate()
    {
        switchState(State.WOWAPPEAR);
    }

    public void idleDonate()
    {
        switchState(State.IDLE);
    }

    //===========================================================================================
    #region setText

    private void enableReward()
    {
        mText.gameObject.SetActive(false);
        mTextReward.gameObject.SetActive(true);
        mImage.gameObject.SetActive(true);
    }
    private void disableReward()
    {
        mText.gameObject.SetActive(true);
        mTextReward.gameObject.SetActive(false);
        mImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// The intro, thank-you, cat-promise and bye texts all hide the reward preview first, so mText
    /// is the visible element.
    /// </summary>
    private void setTextDonateBoxIntro()
    {
        disableReward();
        mText.text = Singleton<GameText>.Instance.TEXT_DONATE_GIFT_MAR_FRIENDS;

    }

    private void setTextDonateBoxWow()
    {
        enableReward();
        mText.text = Singleton<GameText>.Instance.TEXT_DONATE_BOX_WOW;
    }

    private void setTextDonateBoxThankYou()
    {
        disableReward();
        mText.text = Singleton<GameText>.Instance.TEXT_SHOP_THANK_YOU;
    }


    private void setTextDonateBoxCatLove()
    {
        disableReward();
        mText.text = Singleton<GameText>.Instance.TEXT_DONATE_CAT_PROMISE;
    }

    private void setTextDonateBoxBye()
    {
        disableReward();
        mText.text = Singleton<GameText>.Instance.TEXT_DONATE_BYE;
    }
    #endregion

    #endregion

    #region Private

    #endregion

    #region IDropHandler implementation

    /// <summary>
    /// Called by a BaseInputModule when a Drag is released over an object that has already received an event 
    /// system OnDrag callback.
    /// </summary>
    /// <param name="eventData">Current event data.</param>
    public void OnDrop(PointerEventData eventData)
    {
        // Only sets isDonated on the dragged item; nothing here moves the item or calls
        // donateItem. Items whose mID is one of the six listed names are never marked.
        if (PanelItemBehaviour.Instance.currentDraggingObject == null) return;
        if (PanelItemBehaviour.Instance.currentDraggingObject.mID == "CakeRoll" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "FruitPudding" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "ChocolatePudding" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "Choux" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "BerryPudding" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "HonneySandwich") return;
        PanelItemBehaviour.Instance.currentDraggingObject.isDonated = true;
    }

    #endregion

    #region IPointerEnterHandler implementation

    /// <summary>
    /// Called when a <see cref="PointerEventData"/> enters the object
    /// </summary>
    /// <param name="eventData">Pointer event data.</param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering with a dragged item plays the wow animation; the same six mIDs excluded in
        // OnDrop are skipped, so they never trigger it.
        if (PanelItemBehaviour.Instance.currentDraggingObject != null)
        {
            if (PanelItemBehaviour.Instance.currentDraggingObject.mID == "CakeRoll" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "FruitPudding" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "ChocolatePudding" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "Choux" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "BerryPudding" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "HonneySandwich")
                return;
            wowDonate();
        }
    }

    #endregion

    #region IPointerExitHandler implementation

    /// <summary>
    /// Called when a <see cref="PointerEventData"/> stops being over the object
    /// </summary>
    /// <param name="eventData">Pointer event data.</param>
    public void OnPointerExit(PointerEventData eventData)
    {

        // Leaving the box while dragging returns it to IDLE; the same six mIDs are skipped,
        // matching OnPointerEnter.
        if (PanelItemBehaviour.Instance.currentDraggingObject != null)
        {
            if (PanelItemBehaviour.Instance.currentDraggingObject.mID == "CakeRoll" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "FruitPudding" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "ChocolatePudding" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "Choux" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "BerryPudding" || PanelItemBehaviour.Instance.currentDraggingObject.mID == "HonneySandwich")
                return;
            idleDonate();
        }
    }

    #endregion
}
