/*
 * Runs a mission board dialog that moves vertically between a resting y of 25 and an open y near
 * 0. It shows up to three regular missions in fixed slots and, when one is loaded, a special
 * mission slot above them. Awake picks a three- or four-column grid. Start lets that grid lay out
 * once, stores each slot's local position in LayoutPosition, and then turns the layout components
 * off so slots can be moved by hand. Opening calls Active, which fills free slots through Init and
 * refreshes progress through UpdateHud. After a claim, ResetLayout or ResetSpecialMission plays a
 * shrink animation while waitingForActive is set, and ResetInstance waits for that flag to clear
 * before calling Init again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MissionHud : Dialog
{
    /// <summary>
    /// Assigned in Start rather than Awake, so it stays unset until this component's Start has run.
    /// </summary>
    public static MissionHud Instance;

    /// <summary>
    /// Define for UI 
    /// </summary>
    [Header("UI")]
    [SerializeField] private Text titleMission;
    [SerializeField] private Button btnCancel;
    [SerializeField] private Text numberOfMissionComplete;
    /// <summary>
    /// Define for UI 
    /// </summary>
    [Header("AnimationFade")]
    [SerializeField] private Canvas FadeCanvas;
    [SerializeField] private SpriteRenderer FoodBowl;
    [SerializeField] private SpriteRenderer FoodBowlHud;
    [SerializeField] private Canvas TopHUD;
    [SerializeField] private Button btnMission;
    [SerializeField] private Transform AuraImage;

    /// <summary>
    /// Slot views, indexed the same way as arrayPosition and LayoutPosition. Init and UpdateHud
    /// index this array through arrayPosition's three entries, so it needs at least three elements.
    /// DoScale swaps elements at runtime so that an index always matches the slot the view sits in.
    /// </summary>
    [SerializeField] private LayoutControl[] missionLayouts;

    /// <summary>
    /// Occupancy flag per slot: 0 means free and 1 means holding a mission. Init sets a flag to 1
    /// and ResetLayout sets it back to 0.
    /// </summary>
    private int[] arrayPosition;
    
    /// <summary>
    /// Missions Init has already placed. Init skips any mission in this list, including after
    /// ResetLayout frees its slot, because the code here never removes entries.
    /// </summary>
    protected List<MissionItems> ItemsActive;

    /// <summary>
    /// True when OnCancel may start a close. It is false while a close animation runs, which stops
    /// a second close from overlapping.
    /// </summary>
    protected bool waitingForCancel = true;
    /// <summary>
    /// True from the start of the open tween until it finishes, which blocks a second open.
    /// </summary>
    protected bool waitingForActiveMissionBoard = false;
    /// <summary>
    /// True while a slot's removal animation plays. ResetInstance polls it before refilling slots.
    /// </summary>
    protected bool waitingForActive = false;

    /// <summary>
    /// Sorting orders saved in Start, so that DisableHUDEffect can undo what ShowHUDEffect changes.
    /// </summary>
    protected int previousFoodBowlOderInLayer;
    protected int previousTopHUDOderInlayer;
    protected int previousFadeCanvas;
    
    /// <summary>
    /// Define for dynamic size
    /// </summary>
    [Header("Rezise")] 
    [SerializeField] private GridLayoutGroup gridLayout;
    [SerializeField] private ContentSizeFitter sizeFilster;
    [SerializeField] private Image Board;
    [SerializeField] private LayoutControl SpecialLayout;
    
    /// <summary>
    /// Maps a slot index to a local position. Start fills it once the grid has laid out.
    /// OnTouchMissionButton shifts it up by 450 when the special slot goes away, and
    /// ResetSpecialMission rotates it.
    /// </summary>
    protected Dictionary<int, Vector3> LayoutPosition = new Dictionary<int, Vector3>();
    
    /// <summary>
    /// Column count for the grid, set in Awake: 4 with a special mission and 3 without.
    /// </summary>
    protected int numberLayoutLoad = 3;
    /// <summary>
    /// Chosen in Awake. When true, OnTouchBackKey moves the dip and rest heights of its close
    /// animation by 2.
    /// </summary>
    protected bool IsMovingFourPosition = false;

    protected bool IstotalSmallerThanThree = false;
    
    private void Awake()
    {
        // The special slot is shown here, before Start's layout frame, so the grid reserves a cell
        // for it when positions are captured.
        if (MissionData.Instance.IsLoadSpecialMission && MisionControl.control.IsHaveMissionSpecial())
        {
            SpecialLayout.gameObject.SetActive(true);
        }

        if (MissionData.Instance.IsLoadSpecialMission && MisionControl.control.IsHaveMissionSpecial())
        {
            numberLayoutLoad = 4;
            // With a special mission the board sits at y -220 to make room for the extra row;
            // otherwise it sits at y 20.
            Board.rectTransform.localPosition = new Vector3(0, -220f, Board.rectTransform.localPosition.z);
            IsMovingFourPosition = true;
        }
        else
        {
            numberLayoutLoad = 3;
            Board.rectTransform.localPosition = new Vector3(0, 20f, Board.rectTransform.localPosition.z);
            IsMovingFourPosition = false;
        }
        
        gridLayout.constraintCount = numberLayoutLoad;
    }
    
    /// <summary>
    /// A coroutine, so it can wait one frame for the layout pass before reading slot positions.
    /// </summary>
    IEnumerator Start()
    {
        Instance = this;
        
        if (btnMission)
        {
            btnMission.onClick.AddListener(() =>
            {
                OnTouchMissionButton();
            });
        }
        
        // The badge count starts as the number of regular missions plus special missions waiting
        // to be claimed.
        GameConsts.NumberOfMissionFinish = MissionValue.waitingForClaim.Count;
        GameConsts.NumberOfMissionFinish += MissionValue.waitingForSpecialClaim.Count;
        
        // Three slots, whatever the inspector length of missionLayouts is.
        arrayPosition = new int[3];
        
        for (int i = 0; i < missionLayouts.Length; i++)
        {
            // Every slot is made active so the GridLayoutGroup places each one during this frame.
            missionLayouts[i].gameObject.SetActive(true);
        }
        
        ItemsActive = new List<MissionItems>();
        
        // Every arrayPosition flag is still 0 here, so this call only refreshes the
        // completed-mission badge and claim states.
        UpdateHud();
        // Waits one frame so the grid and the size fitter have positioned the children before
        // their positions are read.
        yield return null;
        
        // Both components are turned off so they do not overwrite the manual moves made later by
        // DOTween and Init.
        sizeFilster.enabled = false;
        gridLayout.enabled = false;
        
        for (int i = 0; i < missionLayouts.Length; i++)
        {
            missionLayouts[i].gameObject.SetActive(false);
            // Dictionary.Add throws on a duplicate key, so this capture can only run once per
            // component.
            LayoutPosition.Add(i, missionLayouts[i].transform.localPosition);
        }
        
        if (MissionData.Instance.IsLoadSpecialMission)
        {
            SpecialLayout.gameObject.SetActive(false);
        }
        
        previousFoodBowlOderInLayer = FoodBowl.sortingOrder;
        previousTopHUDOderInlayer = TopHUD.sortingOrder;
        // The fade canvas is drawn one step below this dialog's canvas, for example order 10 gives
        // 9.
        previousFadeCanvas = GetComponent<Canvas>().sortingOrder - 1;
        FadeCanvas.sortingOrder = previousFadeCanvas;
        
        transform.localPosition = new Vector3(0, 25f, 10f);
        
        // Start leaves the board closed, so it must not remain registered as the active dialog.
        if (AppManager.mCurrentActiveDialog == this)
            AppManager.mCurrentActiveDialog = null;
    }
    
    
    public void UpdateLanguage()
    {
        titleMission.text = Singleton<GameText>.Instance.MISSION_TITLE;

        for (int i = 0; i < missionLayouts.Length; i++)
        {
            missionLayouts[i].UpdateLanguage();
        }
    }

    public override void OnTouchCloseButton()
    {
        base.OnTouchCloseButton();
    }

    /// <summary>
    /// The base behaviour always runs. The close animation only runs while the board is open, so
    /// the call from OnDisable, made after IsBoardMissionActive is cleared, does only the base
    /// part.
    /// </summary>
    public override void OnTouchBackKey()
    {
        base.OnTouchBackKey();
        
        if (GameConsts.IsBoardMissionActive)
        {
            Singleton<AnalyticManager>.Instance.EngageOffer("OfferMissionDecisionPoint");
            FadeCanvas.gameObject.SetActive(false);
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
        
            waitingForCancel = false;
            // The board dips to y -1, or -3 with four columns, over 0.15 s, and then rises to 25,
            // or 27, over 0.3 s.
            var tw = GetComponent<RectTransform>().DOMoveY(-1-( IsMovingFourPosition ? 2:0) , 0.15f).SetEase(Ease.Flash);
        
            // The second tween is started from OnUpdate once the first reports it is complete.
            // IsBoardMissionActive and waitingForCancel only reset when the second tween ends.
            tw.OnUpdate(() =>
            {
                if (tw.IsComplete())
                {
                    GetComponent<RectTransform>().DOMoveY(25 + ( IsMovingFourPosition ? 2:0) , 0.3f).SetEase(Ease.Flash).OnComplete(() =>
                    {
                        GameConsts.IsBoardMissionActive = false;
                        waitingForCancel = true;
                    });
                }
            });
            
            if (AppManager.mCurrentActiveDialog == this)
                AppManager.mCurrentActiveDialog = null;
        }
    }
    
    public void OnTouchMissionButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        
        // The button sound has already played when this early return happens.
        if(MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox) {
            return;
        }
        if(!waitingForActiveMissionBoard)
        {
            GameConsts.IsBoardMissionActive = true;
            waitingForActiveMissionBoard = true;
            MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowHUDDisableUI();

            // The board moves to y -1 and then settles at 0. With a special mission it moves to 1
            // and then settles at 2.
            var tw = GetComponent<RectTransform>().DOMoveY(-1 + (MissionData.Instance.IsLoadSpecialMission && MisionControl.control.IsHaveMissionSpecial() ? 2:0) , 0.3f).SetEase(Ease.Flash);
            
            tw.OnUpdate(() =>
            {
                if (tw.IsComplete())
                {
                    GetComponent<RectTransform>().DOMoveY( (MissionData.Instance.IsLoadSpecialMission && MisionControl.control.IsHaveMissionSpecial() ? 2:0), 0.15f).SetEase(Ease.Flash).OnComplete(() =>
                    {
                        waitingForActiveMissionBoard = false;
                    });
                }
            });
            
            for (int i = 0; i < missionLayouts.Length; i++)
            {
                missionLayouts[i].DoAnimation();
            }
            
            if ((MissionData.Instance.IsLoadSpecialMission && MisionControl.control.IsHaveMissionSpecial()))
            {
                if (SpecialLayout)
                {
                    SpecialLayout.gameObject.SetActive(true);
                    SpecialLayout.DoAnimation();
                }
            }
            else
            {
                // The special slot is still showing from earlier but no special mission exists
                // now, so it is hidden and the regular slots move up into the freed space.
                if (SpecialLayout && SpecialLayout.gameObject.activeSelf)
                {
                    SpecialLayout.gameObject.SetActive(false);
                    for (int i = 0; i < missionLayouts.Length; i++)
                    {
                        // Each slot moves 450 units up and the new position is saved as the base,
                        // for example a slot at y -300 moves to 150. Init later snaps slots to
                        // these saved positions.
                        missionLayouts[i].transform.localPosition = LayoutPosition[i] + Vector3.up * 450;
                        LayoutPosition[i] = missionLayouts[i].transform.localPosition;
                    }
                }
                
            }
            
            EventDispatcher.Instance.PostEvent(EventID.OnResetNewMission, null);
            
            FadeCanvas.gameObject.SetActive(true);
            
            // Active fills and refreshes the slots before UpdateLanguage relabels them, and the
            // dialog then registers itself as the current dialog.
            Active();
            UpdateLanguage();
            AppManager.mCurrentActiveDialog = this;
        }
    }

    /// <summary>
    /// Raises the food bowl and the top HUD above the fade canvas so they stay visible over the
    /// dimmed board.
    /// </summary>
    public void ShowHUDEffect()
    {
        FadeCanvas.sortingOrder = 5;

        Renderer[] FBRenderers = FoodBowl.GetComponentsInChildren<Renderer>();
        
        for (int i = 0; i < FBRenderers.Length; i++)
        {
            // The bowl's child renderers stack upward from the fade order. With three renderers
            // they get orders 6, 7 and 8, and TopHUD also gets 6.
            FBRenderers[i].sortingOrder = FadeCanvas.sortingOrder + 1 + i;
        }
        
        TopHUD.sortingOrder = (FadeCanvas.sortingOrder + 1);
        
        FoodBowl.sortingLayerName = FadeCanvas.sortingLayerName;
        FoodBowl.gameObject.SetActive(true);
        
        FoodBowlHud.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Undoes ShowHUDEffect by putting back the sorting orders saved in Start and hiding the bowl
    /// views.
    /// </summary>
    public void DisableHUDEffect()
    {
        Renderer[] FBRenderers = FoodBowl.GetComponentsInChildren<Renderer>();
        
        for (int i = 0; i < FBRenderers.Length; i++)
        {
            // Children are restored as consecutive orders starting from the root bowl's saved
            // order. A saved order of 2 with three renderers gives 2, 3 and 4.
            FBRenderers[i].sortingOrder = previousFoodBowlOderInLayer + i;
        }
        
        TopHUD.sortingOrder = previousTopHUDOderInlayer;
        FadeCanvas.sortingOrder = previousFadeCanvas;

        FoodBowl.gameObject.SetActive(false);
        FoodBowlHud.gameObject.SetActive(false);
    }

    public void OnCancel()
    {
        OnCancel(null);
    }
    
    public void OnCancel(Action action)
    {
        // Ignored while a previous close is still running, because waitingForCancel only becomes
        // true again when the final tween completes.
        if (waitingForCancel)
        {
            Singleton<AnalyticManager>.Instance.EngageOffer("OfferMissionDecisionPoint");
            FadeCanvas.gameObject.SetActive(false);
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
        
            waitingForCancel = false;
            // Unlike OnTouchBackKey, this close uses the same heights (-1 and then 25) whatever
            // the column count is, and it does not check IsBoardMissionActive.
            var tw = GetComponent<RectTransform>().DOMoveY(-1 , 0.2f).SetEase(Ease.Flash);
        
            tw.OnUpdate(() =>
            {
                if (tw.IsComplete())
                {
                    if (AppManager.mCurrentActiveDialog == this)
                        AppManager.mCurrentActiveDialog = null;
                    
                    GetComponent<RectTransform>().DOMoveY(25 , 0.35f).SetEase(Ease.Flash).OnComplete(() =>
                    {
                        GameConsts.IsBoardMissionActive = false;
                        waitingForCancel = true;
                    });

                    // The callback runs as soon as the second tween starts, not when the board has
                    // finished moving away.
                    if (action != null)
                    {
                        action();
                    }
                }
            });
        }
    }

    /// <summary>
    /// Places missions into the view slots. Missions waiting to be claimed are placed before active
    /// ones, so they take free slots first.
    /// </summary>
    void Init()
    {
        // There is only one special slot, so each entry re-initializes it. The last entry handled
        // across both special loops is the one that ends up shown.
        for (int i = 0; i < MissionValue.waitingForSpecialClaim.Count; i++)
        {
            SpecialLayout.Init(MissionValue.waitingForSpecialClaim[i], string.Empty ,
                MissionValue.waitingForSpecialClaim[i].iconTitle,
                MissionValue.waitingForSpecialClaim[i].TotalProcess,
                MissionValue.waitingForSpecialClaim[i].RewardDiamonds,
                MissionValue.waitingForSpecialClaim[i].RewardFish,
                MissionValue.waitingForSpecialClaim[i].RewardsStars,
                MissionValue.waitingForSpecialClaim[i].RewardCoins,
                MissionValue.waitingForSpecialClaim[i].clothesID, 
                "Claim");
            SpecialLayout.ClaimActive();
            SpecialLayout.gameObject.SetActive(true);
        }
        
        for (int i = 0; i < MissionValue.currentSpecialMissionActive.Count; i++)
        {
            SpecialLayout.Init(MissionValue.currentSpecialMissionActive[i], string.Empty ,
                MissionValue.currentSpecialMissionActive[i].iconTitle,
                MissionValue.currentSpecialMissionActive[i].TotalProcess,
                MissionValue.currentSpecialMissionActive[i].RewardDiamonds,
                MissionValue.currentSpecialMissionActive[i].RewardFish,
                MissionValue.currentSpecialMissionActive[i].RewardsStars,
                MissionValue.currentSpecialMissionActive[i].RewardCoins,
                MissionValue.currentSpecialMissionActive[i].clothesID, "Claim");
            
            SpecialLayout.gameObject.SetActive(true);
        }

        for (int i = 0; i < MissionValue.waitingForClaim.Count; i++)
        {
            if (!ItemsActive.Contains(MissionValue.waitingForClaim[i]))
            {
                // A mission goes into the first free slot. When all three are taken the loop ends
                // without a break, and the mission is not added to ItemsActive, so a later Init
                // can still place it.
                for (int j = 0; j < arrayPosition.Length; j++)
                {
                    if (arrayPosition[j].Equals(0))
                    {
                        missionLayouts[j].Init(MissionValue.waitingForClaim[i],
                            MissionValue.waitingForClaim[i].description,
                            MissionValue.waitingForClaim[i].iconTitle,
                            MissionValue.waitingForClaim[i].totalProcess,
                            MissionValue.waitingForClaim[i].rewardDiamonds,
                            MissionValue.waitingForClaim[i].rewardFish,
                            MissionValue.waitingForClaim[i].rewardsStars,
                            MissionValue.waitingForClaim[i].rewardCoins,
                            MissionValue.waitingForClaim[i].clothesID,
                            "Claim");
                        missionLayouts[j].gameObject.SetActive(true);
                        arrayPosition[j] = 1;

                        // The view is snapped to the position saved for its slot, because a freed
                        // view may have moved or shrunk.
                        Vector3 posi = LayoutPosition[j];
                        
                        missionLayouts[j].transform.localPosition = posi;

                        ItemsActive.Add(MissionValue.waitingForClaim[i]);
                        missionLayouts[j].ClaimActive();
                        break;
                    }
                }
            }
        }

        // Active missions fill whatever slots remain after the claimable ones, and they are not
        // put into the claim state.
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (!ItemsActive.Contains(MissionValue.currentMisionActive[i]))
            {
                for (int j = 0; j < arrayPosition.Length; j++)
                {
                    if (arrayPosition[j].Equals(0))
                    {
                        missionLayouts[j].Init(MissionValue.currentMisionActive[i],
                            MissionValue.currentMisionActive[i].description,
                            MissionValue.currentMisionActive[i].iconTitle,
                            MissionValue.currentMisionActive[i].totalProcess,
                            MissionValue.currentMisionActive[i].rewardDiamonds,
                            MissionValue.currentMisionActive[i].rewardFish,
                            MissionValue.currentMisionActive[i].rewardsStars,
                            MissionValue.currentMisionActive[i].rewardCoins,
                            MissionValue.currentMisionActive[i].clothesID,
                            "Claim");
                        missionLayouts[j].gameObject.SetActive(true);
                        arrayPosition[j] = 1;

                        Vector3 posi = LayoutPosition[j];
                        
                        missionLayouts[j].transform.localPosition = posi;
                        ItemsActive.Add(MissionValue.currentMisionActive[i]);
                        break;
                    }
                }
            }
        }
        UpdateHud();
    }

    /// <summary>
    /// Pushes current progress into every occupied slot and the special slot, then updates the
    /// completed-mission badge.
    /// </summary>
    public void UpdateHud()
    {
        for (int i = 0; i < arrayPosition.Length; i++)
        {
            if (arrayPosition[i].Equals(1))
            {
                // Progress comes from PlayerData.Current.currentItemProcess. A key missing from
                // that dictionary makes the indexer throw KeyNotFoundException. LevelUp,
                // TookPhotos, UnlockGarden and any unlisted type get no update here.
                switch (missionLayouts[i].Items.misionType)
                {
                    case MissionsType.EarnCoins:
                        missionLayouts[i].AddValueProcessNumbers(PlayerData.Current.currentItemProcess["EARNCOINS"],missionLayouts[i].Items.totalProcess);
                        break;
                    case MissionsType.FeedCats:
                        missionLayouts[i].AddValueProcessNumbers(PlayerData.Current.currentItemProcess["FEEDCATS"],missionLayouts[i].Items.totalProcess);
                        break;
                    case MissionsType.Fishing:
                        missionLayouts[i].AddValueProcessNumbers(PlayerData.Current.currentItemProcess["FISHING"],missionLayouts[i].Items.totalProcess);
                        break;
                    case MissionsType.Dress:
                        // Dress missions are measured by the player's item ID list, not by a
                        // counter.
                        missionLayouts[i].UpdateDressItem(PlayerData.Current.IdList);
                        break;
                    case MissionsType.LevelUp:
                        break;
                    case MissionsType.TapCat:
                        missionLayouts[i].AddValueProcessNumbers(PlayerData.Current.currentItemProcess["TAPCAT"],missionLayouts[i].Items.totalProcess);
                        break;
                    case MissionsType.TookPhotos:
                        break;
                    case MissionsType.Toy:
                        missionLayouts[i].AddValueProcessNumbers(PlayerData.Current.currentItemProcess["TOY"],missionLayouts[i].Items.totalProcess);
                        break;
                    case MissionsType.UnlockGarden:
                        break;
                    case MissionsType.Unbox:
                        missionLayouts[i].AddValueProcessNumbers(PlayerData.Current.currentItemProcess["UNBOX"],missionLayouts[i].Items.totalProcess);
                        break;
                    case MissionsType.CollectPiece:
                        missionLayouts[i].AddValueProcessNumbers(PlayerData.Current.currentItemProcess["COLLECT_PIECE"],missionLayouts[i].Items.totalProcess);
                        break;
                    case MissionsType.CreatePiece:
                        missionLayouts[i].AddValueProcessNumbers(PlayerData.Current.currentItemProcess["CREATE_PIECE"],missionLayouts[i].Items.totalProcess);
                        break;
                    case MissionsType.EarnStars:
                        missionLayouts[i].AddValueProcessNumbers(PlayerData.Current.currentItemProcess["EARN_STARS"],missionLayouts[i].Items.totalProcess);
                        break;
                }
            }
        }
        
        // The special slot is refreshed only while a special mission is loaded, has not expired,
        // and has been given an item.
        if (MissionData.Instance.IsLoadSpecialMission && !PlayerData.Current.IsSpecialMissionExpired)
        {
            if (SpecialLayout.ItemsSpecial != null)
            {
                switch (SpecialLayout.ItemsSpecial.missionType)
                {
                    case MissionsType.Collect:
                        SpecialLayout.AddValueProcessNumbers(PlayerData.Current.currentItemProcess["COLLECT"],SpecialLayout.ItemsSpecial.TotalProcess);
                        break;
                    case MissionsType.Dress:
                        SpecialLayout.UpdateDressItem(PlayerData.Current.IdListSpecial);
                        break;
                    case MissionsType.Toy:
                        SpecialLayout.AddValueProcessNumbers(PlayerData.Current.currentItemProcess["SPECIAL_TOY"],SpecialLayout.ItemsSpecial.TotalProcess);
                        break;
                }
                
                if (MissionValue.waitingForSpecialClaim.Contains(SpecialLayout.ItemsSpecial))
                {
                    SpecialLayout.ClaimActive();
                }
            }
        }
        
        // A count of zero or below hides both the badge and the aura. Any positive count shows,
        // for example "2".
        if (GameConsts.NumberOfMissionFinish <= 0)
        {
            numberOfMissionComplete.transform.parent.gameObject.SetActive(false);
            AuraImage.gameObject.SetActive(false);
        }
        else
        {
            AuraImage.gameObject.SetActive(true);
            numberOfMissionComplete.transform.parent.gameObject.SetActive(true);
            numberOfMissionComplete.text = GameConsts.NumberOfMissionFinish.ToString();
        }

        // Every view is checked here, including those in free slots. Any view whose item is
        // waiting to be claimed is put into the claim state.
        for (int i = 0; i < missionLayouts.Length; i++)
        {
            if (MissionValue.waitingForClaim.Contains(missionLayouts[i].Items))
            {
                missionLayouts[i].ClaimActive();
            }
        }
    }

    /// <summary>
    /// Frees the slot of a finished mission and animates it out, then schedules a refill. Passing
    /// false skips the delay and the HUD effect teardown in DoScale.
    /// </summary>
    public void ResetLayout(bool waitingforReset = true)
    {
        try
        {
            LayoutControl control = null;
            for (int i = 0; i < missionLayouts.Length; i++)
            {
                // Every finished view has its flag cleared, but only the last one found in array
                // order is freed and animated.
                if (missionLayouts[i].IsFinish)
                {
                    control = missionLayouts[i];
                    control.IsFinish = false;

                }
            }

            if (control)
            {
                // Setting this flag before the coroutines start keeps ResetInstance waiting until
                // DoScale's animation has ended.
                waitingForActive = true;
                for (int i = 0; i < missionLayouts.Length; i++)
                {
                    if (control == missionLayouts[i])
                    {
                        arrayPosition[i] = 0;
                    }
                }

                StartCoroutine(DoScale(control, waitingforReset));
            }
            else
            {
                waitingForActive = false;
            }

            // A refill is scheduled even when no finished view was found. In that case
            // waitingForActive is false, so Init runs on the next frame.
            StartCoroutine(ResetInstance());
        }
        catch
        {
            // An exception thrown by the steps above closes the board instead of leaving it half
            // updated.
            OnTouchBackKey();
        }
    }

    /// <summary>
    /// Removes the special slot after its mission ends. If no special mission remains, the regular
    /// slots inherit positions that shift toward the special slot's place.
    /// </summary>
    public void ResetSpecialMission()
    {
        if (!MisionControl.control.IsHaveMissionSpecial())
        {
            Vector3 position = SpecialLayout.transform.localPosition;
            // The positions rotate: slot 0 takes the special slot's position, slot 1 takes slot
            // 0's old one, and slot 2 takes slot 1's.
            for (int i = 0; i < LayoutPosition.Count; i++)
            {
                Vector3 pos = position;
                position = LayoutPosition[i];
                LayoutPosition[i] = pos;
            }
        }

        waitingForActive = true;
        StartCoroutine(DoTurnOfLayoutSpecial(SpecialLayout));
        StartCoroutine(ResetInstance());
    }

    IEnumerator DoTurnOfLayoutSpecial(LayoutControl layout)
    {
        // The wait of 1.5 s, the HUD teardown, the wait of 0.8 s, a 0.3 s pop to 1.1 and a 0.35 s
        // shrink add up to about 2.95 s before waitingForActive clears.
        yield return new WaitForSeconds(1.5f);
        DisableHUDEffect();
        yield return new WaitForSeconds(0.8f);
        layout.transform.DOScale(1.1f, 0.3f).OnComplete(() =>
        {
            layout.transform.DOScale(0f, 0.35f).OnComplete(() =>
            {
                layout.gameObject.SetActive(false);
                waitingForActive = false;
                // The regular slots glide to the positions that ResetSpecialMission rotated into
                // LayoutPosition.
                if (!MisionControl.control.IsHaveMissionSpecial())
                {
                    for (int i = 0; i < missionLayouts.Length; i++)
                    {
                        missionLayouts[i].transform.DOLocalMove(LayoutPosition[i], 0.5f);
                    }
                }
            });
        });
    }
    
    /// <summary>
    /// Pops a view to 1.1 and shrinks it to zero, then hides it and releases ResetInstance.
    /// </summary>
    IEnumerator DoScale(LayoutControl layout, bool waitingforReset = true)
    {
        if (waitingforReset)
        {
            yield return new WaitForSeconds(1.5f);
            DisableHUDEffect();
            yield return new WaitForSeconds(0.8f);
        }
        layout.transform.DOScale(1.1f, 0.3f).OnComplete(() =>
        {
            layout.transform.DOScale(0f, 0.35f).OnComplete(() =>
            {
                layout.gameObject.SetActive(false);
                // The flag is cleared in the same callback, before the compaction below, so
                // ResetInstance's Init always sees the compacted slots.
                waitingForActive = false;
                // Compaction only happens when fewer than three regular missions remain to fill
                // the slots.
                if ((MissionValue.waitingForClaim.Count + MissionValue.currentMisionActive.Count) < 3)
                {
                    // A single left-to-right pass moves each occupied slot at most one step. Flags
                    // [0,1,1] become [1,1,0], while [0,0,1] become [0,1,0].
                    for (int i = 0; i < arrayPosition.Length-1; i++)
                    {
                        if (arrayPosition[i] == 0 && arrayPosition[i + 1].Equals(1))
                        {
                            Vector3 posi = LayoutPosition[i];
                            missionLayouts[i + 1].transform.DOLocalMove(posi, 0.5f);
                            LayoutControl con = missionLayouts[i];
                            // The array entries are swapped together with the flags, so
                            // missionLayouts[i] stays the view shown at LayoutPosition[i]. The
                            // hidden view keeps its transform until Init snaps it into place.
                            missionLayouts[i] = missionLayouts[i + 1];
                            missionLayouts[i + 1] = con;

                            arrayPosition[i + 1] = 0;
                            arrayPosition[i] = 1;
                        }
                    }
                    
                }
            });
        });
    }
    
    IEnumerator ResetInstance()
    {
        // Defers at least one frame, then polls every 0.5 s, so Init can run up to half a second
        // after the animation ends.
        yield return null;
        while (waitingForActive)
        {
            yield return new WaitForSeconds(0.5f);
        }
        Init();
        // Claim handling is released only after the slots have been refilled.
        GameConsts.WaitingForClaim = false;
    }
    
    /// <summary>
    /// Turns on mission updates, fills the slots, marks claimable views, and refreshes progress.
    /// Init already calls UpdateHud, so progress is refreshed twice.
    /// </summary>
    public void Active()
    {
        MisionControl.control.ReadyForUpdate = true;
        Init();
        for (int i = 0; i < missionLayouts.Length; i++)
        {
            if (MissionValue.waitingForClaim.Contains(missionLayouts[i].Items))
            {
                missionLayouts[i].ClaimActive();
            }
        }
        UpdateHud();
    }
    
    void OnDisable()
    {
        // Resets the shared flags so that a re-enabled board starts closed and can be opened
        // again.
        MisionControl.control.ReadyForUpdate = false;
        GameConsts.WaitingForClaim = false;
        GameConsts.IsBoardMissionActive = false;
        waitingForActiveMissionBoard = false;
        waitingForCancel = true;
        // IsBoardMissionActive is already false at this point, so OnTouchBackKey runs only its
        // base part and plays no animation.
        OnTouchBackKey();
    }
}
