/*
 * Runs the out-of-moves offer on a puzzle board: the player buys extra moves with diamonds or a
 * rewarded video, or gives up. The dialog also shows what is still left to win on the board. Init
 * sets the labels, and OnEnable checks again whether an ad is ready. The caller then picks one of
 * three load methods for the game mode to fill RewardHolder. Each ending path hides the dialog and
 * then calls purchaseMoreTurnSuccess or purchaseMoreTurnCancel on BoardBehaviours.Instance inside
 * the hide callback. RewardHolder needs three children: gifts at 0, feed money at 1, collect items
 * at 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogMoreTurnBehaviour : Dialog
{
    public Transform RewardHolder;
    public Text txtPrice;
    public Text txtReward;
    public Button btnAds;
    public Button btnNoAds;
    public Button btnClose;
    public Button btnBuy;
    /// <summary>
    /// The diamond price is shown in txtPrice by Init and compared with PlayerData.Current.diamond
    /// in OnTouchPlayButton.
    /// </summary>
    private const int MORE_TURN_DIAMOND = 5; //for 30 moves
    /// <summary>
    /// Labels are found by child-index paths under the dialog: (1,0) is the title, (3) the subtitle
    /// and (8,0) the free label. Reordering the prefab's children would put text on the wrong
    /// labels.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        txtPrice.text = MORE_TURN_DIAMOND.ToString();
        Text titleText = AppManager.SafeGetChildComponent<Text>(transform, 1, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_TITLE);
        titleText = AppManager.SafeGetChildComponent<Text>(transform, 3);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.KEEP_COLLECTING);
        txtReward.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        // currentMode is stored as an int, so the enum is cast for the comparison; only baking
        // mode gets the cakes-left wording.
        if (GameModel.Instance.currentMode == (int)MODE.BAKING)
        {
            AppManager.SafeSetText(txtReward, Singleton<GameText>.Instance.BAKING_CAKES_LEFT);
        }
        else
        {
            AppManager.SafeSetText(txtReward, Singleton<GameText>.Instance.REWARD_LEFT);
        }
        titleText = AppManager.SafeGetChildComponent<Text>(transform, 8, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_DIALOG_FREE);
    }
    /// <summary>
    /// Runs each time the dialog becomes active, including the enable() calls in OnPurchaseFail, so
    /// ad readiness is rechecked on every reappearance.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        btnAds.interactable = Singleton<AdsManager>.Instance.GetIsReady(AdsId.moreTurns);

        // A ready ad gives the label full white and hides btnNoAds. Otherwise the label turns
        // mid-grey and btnNoAds appears, so the player still has a button that leads to
        // OnTouchNoAdsButton.
        if (btnAds.interactable)
        {
            btnAds.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, 1);
            btnNoAds.gameObject.SetActive(false);
        }
        else
        {
            btnAds.transform.GetChild(0).GetComponent<Text>().color = new Color(.5f, .5f, .5f, 1);
            btnNoAds.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Shows only the money holder (child 1) and writes the remaining reward count into the
    /// TextMesh at its child 1.
    /// </summary>
    public void loadMoreTurnFeedReward(int numofreward)
    {
        RewardHolder.GetChild(0).gameObject.SetActive(false);
        RewardHolder.GetChild(2).gameObject.SetActive(false);
        Transform moneyholder = RewardHolder.GetChild(1);
        moneyholder.gameObject.SetActive(true);
        TextMesh txt = RewardHolder.GetChild(1).GetChild(1).GetComponent<TextMesh>();
        txt.text = numofreward.ToString();
    }
    /// <summary>
    /// Fills one gift slot per list entry, with giftlist[i] passed as the gift type. For example, 2
    /// entries in a holder of 4 slots fill slots 0 and 1 and hide slots 2 and 3. A list longer than
    /// the slot count makes GetChild fail.
    /// </summary>
    public void loadMoreTurnGiftReward(List<int> giftlist)
    {
        RewardHolder.GetChild(1).gameObject.SetActive(false);
        RewardHolder.GetChild(2).gameObject.SetActive(false);
        Transform giftHolder = RewardHolder.GetChild(0);
        giftHolder.gameObject.SetActive(true);

        for (int i = 0; i < giftlist.Count; i++)
        {
            loadMoreTurnGiftType(giftHolder.GetChild(i), giftlist[i]);
        }
        for (int i = giftlist.Count; i < giftHolder.childCount; i++)
        {
            giftHolder.GetChild(i).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Each slot gets its sprite from board.GetCollectSprite for the piece's CollectID and its
    /// count in the TextMesh under it; unused slots are hidden.
    /// </summary>
    public void loadMoreTurnCollectReward(List<CollectPiece> collects, BoardBakingBehaviour board)
    {
        RewardHolder.GetChild(0).gameObject.SetActive(false);
        RewardHolder.GetChild(1).gameObject.SetActive(false);
        Transform Holder = RewardHolder.GetChild(2);
        Holder.gameObject.SetActive(true);
        // With a single item, slot 0 is moved onto slot 1's position before filling, so the lone
        // item appears where the second slot sits.
        if (collects.Count == 1)
        {
            Holder.GetChild(0).transform.position = Holder.GetChild(1).transform.position;
        }

        for (int i = 0; i < collects.Count; i++)
        {
            Holder.GetChild(i).GetComponent<SpriteRenderer>().sprite = board.GetCollectSprite(collects[i].CollectID);
            Holder.GetChild(i).GetChild(0).GetComponent<TextMesh>().text = collects[i].CollectNum.ToString();
        }
        for (int i = collects.Count; i < Holder.childCount; i++)
        {
            Holder.GetChild(i).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Replaces whatever the slot holds with a freshly loaded box prefab. Types 1, 2 and 3 choose
    /// the common, rare and legendary folders.
    /// </summary>
    public void loadMoreTurnGiftType(Transform holder, int type)
    {
        holder.gameObject.SetActive(true);
        // Unity's Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay
        // stable while this loop runs.
        for (int i = 0; i < holder.childCount; i++)
        {
            Destroy(holder.GetChild(i).gameObject);
        }

        string mFolder = string.Empty;
        switch (type)
        {
            case 1:
                mFolder = "common";
                break;
            case 2:
                mFolder = "rare";
                break;
            case 3:
                mFolder = "legendary";
                break;
        }

        var giftObject = Instantiate(Resources.Load("prefabs/simulation/openbox/" + mFolder)) as GameObject;
        // The box is parented first, then reset to unit scale and zero local position, so it sits
        // at the slot's origin whatever the prefab's own values are.
        giftObject.transform.SetParent(holder);
        giftObject.transform.localScale = UnityEngine.Vector3.one;
        giftObject.transform.localPosition = UnityEngine.Vector3.zero;

        SpineAnimationBehaviour anim = giftObject.GetComponent<SpineAnimationBehaviour>();
        // The Spine animation is initialised before its sorting layer is changed, so it draws on
        // the overlay layer with order 2.
        anim.Init();
        anim.changeSortingLayer("overlay", 2);
    }
    /// <summary>
    /// Giving up destroys the dialog and then tells the board the purchase was cancelled.
    /// </summary>
    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        hideWithAction(delegate ()
        {
            destroy();

            BoardBehaviours.Instance.purchaseMoreTurnCancel();
        });
    }
    /// <summary>
    /// The check is &gt;=, so holding exactly the price is enough.
    /// </summary>
    public void OnTouchPlayButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();

        if (PlayerData.Current.diamond >= MORE_TURN_DIAMOND)
        {
            OnPurchaseSuccess(MORE_TURN_DIAMOND);
        }
        else
        {
            OnPurchaseFail();
        }
    }
    /// <summary>
    /// Diamonds are deducted before the analytics event, so the event records the balance after
    /// spending; for example, 12 diamonds logs 7. The diamond display is refreshed before the
    /// dialog hides and reports success.
    /// </summary>
    private void OnPurchaseSuccess(int diamondCost)
    {
        PlayerData.Current.diamond -= diamondCost;
        Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(diamondCost, PlayerData.Current.diamond, "MORE_TURNS", "NONE", "NONE");
        MonoSingleton<GameInstanceBehaviour>.Instance.updateDiamond(true);

        hideWithAction(delegate ()
        {
            destroy();

            BoardBehaviours.Instance.purchaseMoreTurnSuccess();
        });
    }
    /// <summary>
    /// Unlike the other paths, this disables the dialog instead of destroying it, so the same
    /// instance can come back with enable() whichever way the yes/no popup is answered.
    /// </summary>
    private void OnPurchaseFail()
    {
        hideWithAction(delegate ()
        {
            disable();
            //cho nay bat popup yes no
            AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, delegate ()
            {
                // Closing the diamond shop re-enables this dialog and makes it the current active
                // dialog again, so input returns to the move offer.
                MonoSingleton<GameInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Match3Diamonds, delegate
                {
                    enable();
                    AppManager.mCurrentActiveDialog = this;
                });
                // Tags the purchase source for IAP tracking after the shop is opened.
                IAPController.SetIAPSource("MORE_TURNS", "NONE");
            }, delegate
            {
                enable();
            }, delegate
            {
                enable();
            }, string.Empty, string.Empty, 0, "overlay");
        });
    }
    /// <summary>
    /// Only the ad's success callback logs the event, closes the dialog and grants the moves. The
    /// failure callback does nothing, so the dialog stays open.
    /// </summary>
    public void OnTouchVideoAdsButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        Singleton<AdsManager>.Instance.ShowRewardedVideoAds(AdsId.moreTurns, delegate ()
        {
            Singleton<AnalyticManager>.Instance.SetRewardAdsPlayEvent("MORE_TURN");
            hideWithAction(delegate ()
            {
                destroy();
                BoardBehaviours.Instance.purchaseMoreTurnSuccess();
            });
        }, delegate ()
        {
        });
    }
    /// <summary>
    /// Hides this dialog and shows a not-available alert. Either alert button builds a new
    /// DialogMoreTurn from the prefab and refills its reward area for the current mode. Unbox and
    /// spreading share the gift list. The baking cast relies on the board really being a
    /// BoardBakingBehaviour in that mode.
    /// </summary>
    public void OnTouchNoAdsButton()
    {
        hideWithAction(delegate ()
        {
            AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_ADS_NOT_AVAILABLE_TITLE, Singleton<GameText>.Instance.TEXT_ADS_NOT_AVAILABLE_DESC, delegate
            {
                DialogMoreTurnBehaviour dialogMoreTurn = AppManager.ShowDialog<DialogMoreTurnBehaviour>("prefabs/puzzle/dialog/DialogMoreTurn");
                switch (GameModel.Instance.currentMode)
                {
                    
                    case (int)MODE.BAKING:
                        BoardBakingBehaviour tmpboard = (BoardBakingBehaviour)BoardBehaviours.Instance;
                        dialogMoreTurn.loadMoreTurnCollectReward(tmpboard.getCakeLeft(),tmpboard);
                        break;
                    case (int)MODE.FEED:
                        dialogMoreTurn.loadMoreTurnFeedReward(BoardBehaviours.Instance.getRemainReward());
                        break;
                    case (int)MODE.UNBOX:
                    case (int)MODE.SPREADING:
                        dialogMoreTurn.loadMoreTurnGiftReward(BoardBehaviours.Instance.getRemainListReward());
                        break;
                }
            }, delegate
            {
                // Same rebuild as the first alert callback, so dismissing the alert either way
                // brings the offer back.
                DialogMoreTurnBehaviour dialogMoreTurn = AppManager.ShowDialog<DialogMoreTurnBehaviour>("prefabs/puzzle/dialog/DialogMoreTurn");
                switch (GameModel.Instance.currentMode)
                {
                    case (int)MODE.BAKING:
                        BoardBakingBehaviour tmpboard = (BoardBakingBehaviour)BoardBehaviours.Instance;
                        dialogMoreTurn.loadMoreTurnCollectReward(tmpboard.getCakeLeft(), tmpboard);
                        break;
                    case (int)MODE.FEED:
                        dialogMoreTurn.loadMoreTurnFeedReward(BoardBehaviours.Instance.getRemainReward());
                        break;
                    case (int)MODE.UNBOX:
                    case (int)MODE.SPREADING:
                        dialogMoreTurn.loadMoreTurnGiftReward(BoardBehaviours.Instance.getRemainListReward());
                        break;
                }
            }, string.Empty, 2, "overlay");
            // Runs right after ShowAlert returns, before either alert callback fires, so this
            // dialog and its parent are gone before a replacement is created.
            Destroy(transform.parent.gameObject);
        });
    }
}
