/*
 * Runs the game's missions. It builds the normal and special missions from MissionData and keeps
 * them in the static lists of MissionValue, with their ids mirrored in PlayerData.Current so they
 * survive a restart. A mission moves from a staging list (currentMission or currentSpecialMission)
 * to an active list. There a type-specific event handler counts progress in
 * PlayerData.Current.currentItemProcess against the target copied into totalValue. Once complete
 * it moves to a waiting-for-claim list, and on claim into the completed ids, after which Instance
 * refills the free slots. Init is the entry point: it loads the pools, restores saved missions,
 * creates totalValue, subscribes the mission and reward handlers, and the HUD is refreshed through
 * MissionHud only while ReadyForUpdate is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component whose handlers are driven by EventDispatcher callbacks and coroutines. Almost all
/// mission state lives in the static MissionValue lists and in PlayerData.Current rather than in
/// this object, so anything that changes those lists elsewhere changes what these handlers see.
/// </summary>
public class MisionControl : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake by the first instance. Later copies destroy their own
    /// GameObject, so this keeps pointing at the surviving instance across scene loads.
    /// </summary>
    public static MisionControl control;

    /// <summary>
    /// Gate read by UpdateHud. While it is false, progress, completion and saving still happen, but
    /// MissionHud.UpdateHud is not called; ResetLayout and ResetSpecialMission are not gated by it.
    /// </summary>
    public bool ReadyForUpdate;

    [Header("Script")]
    [SerializeField]
    MissionData misionData;
    public MissionData MissionData { get { return misionData; } }

    /// <summary>
    /// Per-type targets filled by SetTotalValue from each active mission's totalProcess; most
    /// progress handlers clamp and compare their counters against these. It is null until Init
    /// creates it, so those handlers depend on Init having run.
    /// </summary>
    protected TotalValueItemsInMission totalValue;
    protected MissionHud hudControl;
    protected int CurrentLevel = 1;
    protected int NumberLayout = 3;
    /// <summary>
    /// True while a WaitingForSharePhoto coroutine is pending. OnTooksPhoto checks it so a second
    /// photo event does not start another wait; the coroutine clears it when it ends.
    /// </summary>
    protected bool IsCallingSharePhoto;
    /// <summary>
    /// Handle of the most recent share-photo coroutine, kept so it can be stopped before a new one
    /// starts.
    /// </summary>
    Coroutine LastClaled;

    /// <summary>
    /// Pool of normal missions returned by MissionData.InitMission. Instance removes an entry once
    /// it is staged, already completed, or a LevelUp mission below the player's level, so the pool
    /// shrinks as the game goes on.
    /// </summary>
    List<MissionItems> missionItems = new List<MissionItems>();
    /// <summary>
    /// Pool of special missions from InitSpecialMission. Instance prunes it the same way, dropping
    /// completed ids and staged items.
    /// </summary>
    List<SpecialMissionItems> specialMissionItems = new List<SpecialMissionItems>();

    /// <summary>
    /// Keeps a single instance alive across scene loads. The first instance registers itself and is
    /// marked DontDestroyOnLoad, and any later copy destroys its own GameObject during Awake.
    /// </summary>
    private void Awake()
    {
        //load all component with instance
        //load upfirst before start call
        if (control == null)
        {
            //if not, set mInstance to this
            control = this;
            //And make the mInstance not destroy when load scene
            DontDestroyOnLoad(gameObject);
            //Check other script is Instance ?
            //if yest call destroy
        }
        else if (control != this)
        {
            Destroy(gameObject);
        }
    }






    //check have mission or not
    public bool IsHaveMissionSpecial()
    {
        // Any exception raised while reading PlayerData or MissionValue is swallowed and reported
        // as having no special mission.
        bool IsHave = false;

        try
        {
            // By operator precedence this is false when the special event has expired. Otherwise
            // it is true if the special pool still holds items, or a special mission is active, or
            // one is waiting for claim. Example: not expired, pool empty, one waiting gives true.
            IsHave = PlayerData.Current.IsSpecialMissionExpired ? false : specialMissionItems != null && specialMissionItems.Count > 0 || MissionValue.currentSpecialMissionActive.Count > 0 || MissionValue.waitingForSpecialClaim.Count > 0;
        }
        catch
        {
            IsHave = false;
        }
        return IsHave;
    }

    //Init at first when play game
    public void Init()
    {
        // Two separate try blocks. If loading or restoring fails, the error is only logged, and
        // the second block still creates totalValue, assigns missions and subscribes the handlers.
        try
        {
            // Falls back to the first MissionData found in the scene when none was assigned; its
            // Init runs only on this path.
            if (!misionData)
            {
                misionData = FindObjectOfType<MissionData>();
                misionData.Init();
            }

            // Pools are loaded only when empty, so calling Init again keeps a pool that Instance
            // has already trimmed.
            if (missionItems.Count == 0)
            {
                missionItems = misionData.InitMission();
            }

            // Special missions load only when MissionData enables them and the player's special
            // event has not expired. The same pair of conditions guards the restore loops below
            // and the special steps of Instance.
            if (MissionData.Instance.IsLoadSpecialMission && !PlayerData.Current.IsSpecialMissionExpired)
            {
                if (specialMissionItems.Count == 0)
                {
                    specialMissionItems = MissionData.InitSpecialMission();
                }
            }

            // The active lists start as copies of the staged lists, and then the missions saved by
            // id in PlayerData are appended to them. An id that matches nothing in the pool is
            // skipped without error.
            MissionValue.currentMisionActive = new List<MissionItems>(MissionValue.currentMission);
            MissionValue.currentSpecialMissionActive = new List<SpecialMissionItems>(MissionValue.currentSpecialMission);
            // Restores missions that were finished but not yet claimed by matching saved ids
            // against the pool. waitingForClaim is appended to rather than rebuilt, so entries
            // already in it stay.
            for (int i = 0; i < PlayerData.Current.waitingForClaimMission.Count; i++)
            {
                MissionItems items = missionItems.Find((value) => { return value.id == PlayerData.Current.waitingForClaimMission[i]; });
                if (items != null)
                {
                    MissionValue.waitingForClaim.Add(items);
                }
            }

            // Restores missions that were in progress. Their targets and listeners are set up
            // later, by the first call to Instance.
            for (int i = 0; i < PlayerData.Current.CurrentMissionActive.Count; i++)
            {
                MissionItems other = missionItems.Find((value) => { return value.id == PlayerData.Current.CurrentMissionActive[i]; });
                if (other != null)
                {
                    MissionValue.currentMisionActive.Add(other);
                }
            }

            if (MissionData.Instance.IsLoadSpecialMission && !PlayerData.Current.IsSpecialMissionExpired)
            {
                // Same restore for special missions, using the special pool and the special id
                // lists in PlayerData.
                for (int i = 0; i < PlayerData.Current.WaitingForSpecialClaimMission.Count; i++)
                {
                    SpecialMissionItems items = specialMissionItems.Find((value) => { return value.id == PlayerData.Current.WaitingForSpecialClaimMission[i]; });
                    if (items != null)
                    {
                        MissionValue.waitingForSpecialClaim.Add(items);
                    }
                }

                for (int i = 0; i < PlayerData.Current.CurrentSpecialMissionActive.Count; i++)
                {
                    SpecialMissionItems other = specialMissionItems.Find((value) => { return value.id == PlayerData.Current.CurrentSpecialMissionActive[i]; });
                    if (other != null)
                    {
                        MissionValue.currentSpecialMissionActive.Add(other);
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            // The error is only logged, and execution continues into the second block.
            Debug.LogError("MISSION ERROR:" + e.Message);
        }

        try
        {
            // A new totalValue starts empty, so its targets come only from the SetTotalValue calls
            // Instance makes next.
            totalValue = new TotalValueItemsInMission();
            // Must follow the restore above. Instance registers listeners for the restored
            // missions and counts them when deciding how many slots are free.
            Instance();
            // Subscribes the reward and claim handlers after the missions are in place. An
            // exception in Instance skips this subscription, and the error is logged.
            InitReward();
        }
        catch (System.Exception e)
        {
            Debug.LogError("MISSION INSTANCE:" + e.Message);
        }
    }

    void InitReward()
    {
        //Reward 
        EventDispatcher.Instance.RegisterListener(
           EventID.OnDiamondReward, (sender, param) => OnDiamondReward((int)param));
        EventDispatcher.Instance.RegisterListener(
            EventID.OnFishReward, (sender, param) => OnFishReward((int)param));
        EventDispatcher.Instance.RegisterListener(
            EventID.OnCoinReward, (sender, param) => OnCoinReward((int)param));
        EventDispatcher.Instance.RegisterListener(
            EventID.OnStarReward, (sender, param) => OnStarReward((int)param));
        // The two claim events move a claimed mission into the completed ids and trigger refilling
        // of the free slots.
        EventDispatcher.Instance.RegisterListener(
            EventID.OnClaimFinish, (sender, param) => OnClaimFinish((MissionItems)param));
        EventDispatcher.Instance.RegisterListener(
            EventID.OnClaimFinishSpecial, (sender, param) => OnClaimFinishSpecial((SpecialMissionItems)param));
        // Lets other code ask for a slot refill without claiming anything; it calls
        // OnResetNewMission with its default argument.
        EventDispatcher.Instance.RegisterListener(
            EventID.OnResetNewMission, (sender, param) => OnResetNewMission());
    }

    //on disable then unregister 
    private void OnDisable()
    {
        // For each active normal mission of a listed type, adds the whole minutes since its
        // listener started to the value stored under that type's pref key. Example: stored
        // prefFeedCats 5 and registration at minute 2 make CurrentFeedCats 7; disabling at minute
        // 10 stores 5 + (10 - 7) = 8. Like has no branch and saves nothing, and special missions
        // are not looped here.
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType == MissionsType.EarnCoins)
            {
                // (int)Time.time / 60 casts first and then divides as integers, giving whole
                // minutes since startup: 185.4 s becomes 185, then 3.
                PlayerPrefs.SetInt(MissionValue.prefEarnCoins, PlayerPrefs.GetInt(MissionValue.prefEarnCoins) + ((int)Time.time / 60 - MissionValue.CurrentTimeEarnCoins));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.Dress)
            {
                PlayerPrefs.SetInt(MissionValue.prefDress, PlayerPrefs.GetInt(MissionValue.prefDress) + ((int)Time.time / 60 - MissionValue.CurrentTimeDress));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.FeedCats)
            {
                PlayerPrefs.SetInt(MissionValue.prefFeedCats, PlayerPrefs.GetInt(MissionValue.prefFeedCats) + ((int)Time.time / 60 - MissionValue.CurrentFeedCats));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.Fishing)
            {
                PlayerPrefs.SetInt(MissionValue.prefFising, PlayerPrefs.GetInt(MissionValue.prefFising) + ((int)Time.time / 60 - MissionValue.CurrentTimeFishing));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.LevelUp)
            {
                PlayerPrefs.SetInt(MissionValue.prefLevelUp, PlayerPrefs.GetInt(MissionValue.prefLevelUp) + ((int)Time.time / 60 - MissionValue.CurrentTimeLevelUp));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.TapCat)
            {
                PlayerPrefs.SetInt(MissionValue.prefTapCat, PlayerPrefs.GetInt(MissionValue.prefTapCat) + ((int)Time.time / 60 - MissionValue.CurrentTimeTapCat));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.TookPhotos)
            {
                PlayerPrefs.SetInt(MissionValue.prefTookPhoto, PlayerPrefs.GetInt(MissionValue.prefTookPhoto) + ((int)Time.time / 60 - MissionValue.CurrentTimeTookPhoto));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.Toy)
            {
                PlayerPrefs.SetInt(MissionValue.prefToy, PlayerPrefs.GetInt(MissionValue.prefToy) + ((int)Time.time / 60 - MissionValue.CurrentTimeToy));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.Unbox)
            {
                PlayerPrefs.SetInt(MissionValue.prefUnbox, PlayerPrefs.GetInt(MissionValue.prefUnbox) + ((int)Time.time / 60 - MissionValue.CurrentTimeUnbox));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.UnlockGarden)
            {
                PlayerPrefs.SetInt(MissionValue.prefUnlockGarden, PlayerPrefs.GetInt(MissionValue.prefUnlockGarden) + ((int)Time.time / 60 - MissionValue.CurrentTimeUnlockGarden));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.Collect)
            {
                PlayerPrefs.SetInt(MissionValue.prefCollect, PlayerPrefs.GetInt(MissionValue.prefCollect) + ((int)Time.time / 60 - MissionValue.CurrentTimeCollect));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.CollectPiece)
            {
                PlayerPrefs.SetInt(MissionValue.prefCollectPiece, PlayerPrefs.GetInt(MissionValue.prefCollectPiece) + ((int)Time.time / 60 - MissionValue.CurrentTimeCollectPiece));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.CreatePiece)
            {
                PlayerPrefs.SetInt(MissionValue.prefCreatePiece, PlayerPrefs.GetInt(MissionValue.prefCreatePiece) + ((int)Time.time / 60 - MissionValue.CurrentTimeCreatePiece));
            }
            else if (MissionValue.currentMisionActive[i].misionType == MissionsType.EarnStars)
            {
                PlayerPrefs.SetInt(MissionValue.prefEarnStars, PlayerPrefs.GetInt(MissionValue.prefEarnStars) + ((int)Time.time / 60 - MissionValue.CurrentTimeEarnStars));
            }
        }
        // Unsubscribes the reward and claim handlers that InitReward subscribed, using the same
        // event ids.
        EventDispatcher.Instance.RemoveListener(
          EventID.OnDiamondReward, (sender, param) => OnDiamondReward((int)param));
        EventDispatcher.Instance.RemoveListener(
            EventID.OnFishReward, (sender, param) => OnFishReward((int)param));
        EventDispatcher.Instance.RemoveListener(
            EventID.OnCoinReward, (sender, param) => OnCoinReward((int)param));
        EventDispatcher.Instance.RemoveListener(
            EventID.OnStarReward, (sender, param) => OnStarReward((int)param));
        EventDispatcher.Instance.RemoveListener(
            EventID.OnClaimFinish, (sender, param) => OnClaimFinish((MissionItems)param));
        EventDispatcher.Instance.RemoveListener(
            EventID.OnClaimFinishSpecial, (sender, param) => OnClaimFinishSpecial((SpecialMissionItems)param));
        EventDispatcher.Instance.RemoveListener(
         EventID.OnResetNewMission, (sender, param) => OnResetNewMission());
    }

    void SetDateSave(List<MissionItems> listMission)
    {
        // Copies the list, so later changes to the argument do not reach currentMission.
        MissionValue.currentMission = new List<MissionItems>(listMission);
    }

    //Instance then register listener
    public void Instance()
    {
        //all missionActive/waiting for claim/current mission need 3 mission at a time of day
        int count = MissionValue.waitingForClaim.Count + MissionValue.currentMisionActive.Count + MissionValue.currentMission.Count;
        // count is read before any change below, so the normal fill only runs if fewer than three
        // missions were held on entry. While IsFirstTimePlayGame is still false, the missions
        // already active get their targets and listeners set up. The flag is then set, so later
        // calls skip this block.
        if (!MissionValue.IsFirstTimePlayGame)
        {
            //reload mission
            for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
            {
                // Without this, a restored mission would have no target in totalValue and no
                // listener, and its progress would never advance.
                SetTotalValue(MissionValue.currentMisionActive[i]);
                RegisterListener(MissionValue.currentMisionActive[i].misionType);
            }
            //if first time play game load mission special
            if (MissionData.Instance.IsLoadSpecialMission && !PlayerData.Current.IsSpecialMissionExpired)
            {
                for (int i = 0; i < MissionValue.currentSpecialMissionActive.Count; i++)
                {
                    SetTotalValue(MissionValue.currentSpecialMissionActive[i]);
                    // Special missions pass true as the second argument, which RegisterListener
                    // forwards to the dispatcher.
                    RegisterListener(MissionValue.currentSpecialMissionActive[i].missionType, true);
                }
            }

            MissionValue.IsFirstTimePlayGame = true;
        }

        //reset special mission then add to mission active
        if (MissionData.IsLoadSpecialMission && !PlayerData.Current.IsSpecialMissionExpired)
        {
            for (int i = 0; i < specialMissionItems.Count; i++)
            {
                if (!PlayerData.Current.MissionSpecialComplete.Contains(specialMissionItems[i].id))
                {
                    // After one item is staged this sum is 1, so the next item that is not yet
                    // completed stops the loop. Completed items that come before it are still
                    // pruned.
                    if (MissionValue.waitingForSpecialClaim.Count + MissionValue.currentSpecialMissionActive.Count +
                        MissionValue.currentSpecialMission.Count > 0)
                    {
                        break;
                    }
                    if (!MissionValue.waitingForSpecialClaim.Contains(specialMissionItems[i]) &&
                       !MissionValue.currentSpecialMissionActive.Contains(specialMissionItems[i]) &&
                       MissionValue.currentSpecialMissionActive.Find((item) => { return item.missionType == specialMissionItems[i].missionType; }) == null &&
                       MissionValue.waitingForSpecialClaim.Find((item) => { return item.missionType == specialMissionItems[i].missionType; }) == null)
                    {
                        MissionValue.currentSpecialMission.Add(specialMissionItems[i]);
                        specialMissionItems.Remove(specialMissionItems[i]);
                        // Removing at index i shifts the later items down one place, and i-- makes
                        // the loop look at the same index again.
                        i--;
                    }
                }
                else
                {
                    // A special mission already in MissionSpecialComplete leaves the pool for good
                    // and is never staged again.
                    specialMissionItems.Remove(specialMissionItems[i]);
                    i--;
                }
            }
            // Moves the staged special mission into the active list, sets its target, records its
            // id for saving and subscribes its handler.
            for (int i = 0; i < MissionValue.currentSpecialMission.Count; i++)
            {
                MissionValue.currentSpecialMissionActive.Add(MissionValue.currentSpecialMission[i]);
                SetTotalValue(MissionValue.currentSpecialMission[i]);
                PlayerData.Current.CurrentSpecialMissionActive.Add(MissionValue.currentSpecialMission[i].id);
                RegisterListener(MissionValue.currentSpecialMission[i].missionType, true);
            }
        } //end

        //Load mission normal then add to mission active
        if (misionData != null && count < 3)
        {
            for (int i = 0; i < missionItems.Count; i++)
            {
                // Stops at the first item whose level is above the player's level, so items after
                // it are not examined even if their own level is lower.
                if (missionItems[i].level > PlayerData.Current.Level)
                {
                    break;
                }
                if (!PlayerData.Current.missionComplete.Contains(missionItems[i].id))
                {
                    // Example: one waiting and one active give 2, so one more can be staged. Once
                    // the sum reaches 3, the next candidate stops the loop.
                    if (MissionValue.waitingForClaim.Count + MissionValue.currentMisionActive.Count +
                        MissionValue.currentMission.Count > 2)
                    {
                        break;
                    }
                    if (!MissionValue.waitingForClaim.Contains(missionItems[i]) && !MissionValue.currentMisionActive.Contains(missionItems[i]))
                    {
                        // A LevelUp mission whose level is already below the player's is discarded
                        // from the pool instead of being staged. One whose level equals the
                        // player's level is kept.
                        if (missionItems[i].misionType == MissionsType.LevelUp)
                        {
                            if (missionItems[i].level < PlayerData.Current.Level)
                            {
                                missionItems.RemoveAt(i);
                                i--;
                                continue;
                            }
                        }

                        // A mission is staged only if no mission of its type is active, waiting or
                        // already staged. The progress counters and totalValue are keyed by type,
                        // so each one serves a single normal mission.
                        if (MissionValue.currentMisionActive.Find((item) => { return item.misionType == missionItems[i].misionType; }) == null &&
                            MissionValue.waitingForClaim.Find((item) => { return item.misionType == missionItems[i].misionType; }) == null &&
                            MissionValue.currentMission.Find((item) => { return item.misionType == missionItems[i].misionType; }) == null)
                        {
                            // The mission leaves the pool as soon as it is staged, so it cannot be
                            // picked twice.
                            MissionValue.currentMission.Add(missionItems[i]);
                            missionItems.Remove(missionItems[i]);
                            i--;
                        }
                    }
                }
                else
                {
                    // Missions whose id is in missionComplete are pruned here, which keeps claimed
                    // missions from coming back.
                    missionItems.Remove(missionItems[i]);
                    i--;
                }
            }
            // Moves staged missions into the active list, sets their targets, adds their ids to
            // the saved active list and subscribes their handlers.
            for (int i = 0; i < MissionValue.currentMission.Count; i++)
            {
                MissionValue.currentMisionActive.Add(MissionValue.currentMission[i]);
                SetTotalValue(MissionValue.currentMission[i]);
                PlayerData.Current.CurrentMissionActive.Add(MissionValue.currentMission[i].id);
                RegisterListener(MissionValue.currentMission[i].misionType);
            }
        }
        // Saves the ids added above, then empties both staging lists so the sum checks in the next
        // call start from the active and waiting missions only.
        PlayerData.Save();
        MissionValue.currentMission.Clear();
        MissionValue.currentSpecialMission.Clear();
    }


    //set total value
    void SetTotalValue(MissionItems items) { SetTotalValue(items, null); }
    /// <summary>
    /// Each overload passes null for the other kind, so the combined method handles one mission at
    /// a time.
    /// </summary>
    void SetTotalValue(SpecialMissionItems items) { SetTotalValue(null, items); }
    /// <summary>
    /// Copies a mission's target into the matching totalValue field. Normal types without a case
    /// (LevelUp, Dress, TookPhotos, UnlockGarden, Like) leave totalValue untouched; their handlers
    /// do not read it. For a special mission only Collect is copied, into the same Collect field
    /// that normal missions use, so whichever call ran last sets the value.
    /// </summary>
    void SetTotalValue(MissionItems itemM, SpecialMissionItems itemS)
    {
        if (itemM != null)
        {
            switch (itemM.misionType)
            {
                case MissionsType.Unbox:
                    totalValue.Unbox = itemM.totalProcess;
                    break;
                case MissionsType.EarnCoins:
                    totalValue.EarnCoins = itemM.totalProcess;
                    break;
                case MissionsType.Fishing:
                    totalValue.Fishing = itemM.totalProcess;
                    break;
                case MissionsType.TapCat:
                    totalValue.TapCat = itemM.totalProcess;
                    break;
                case MissionsType.Toy:
                    totalValue.Toy = itemM.totalProcess;
                    break;
                case MissionsType.FeedCats:
                    totalValue.FeedCats = itemM.totalProcess;
                    break;
                case MissionsType.Collect:
                    totalValue.Collect = itemM.totalProcess;
                    break;
                case MissionsType.CollectPiece:
                    totalValue.CollectPiece = itemM.totalProcess;
                    break;
                case MissionsType.CreatePiece:
                    totalValue.CreatePiece = itemM.totalProcess;
                    break;
                case MissionsType.EarnStars:
                    totalValue.EarnStars = itemM.totalProcess;
                    break;
            }
        }

        if (itemS != null)
        {
            switch (itemS.missionType)
            {
                case MissionsType.Collect:
                    totalValue.Collect = itemS.TotalProcess;
                    break;
            }
        }
    }

    //register action + postEvent catch data
    void RegisterListener(MissionsType type, bool actionB = false)
    {
        // Subscribes the progress handler for one mission type and records the listener's start
        // minute, offset by the value stored under that type's pref key. Example: Time.time 130 s
        // and a stored 4 give 130 / 60 + 4 = 2 + 4 = 6. Like records no time, and actionB is
        // passed to the dispatcher unchanged.
        switch (type)
        {
            case MissionsType.LevelUp:
                //Level up
                EventDispatcher.Instance.RegisterListener(
                   EventID.OnLevelUp, (sender, param) => OnLevelUp(), actionB);
                MissionValue.CurrentTimeLevelUp = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefLevelUp);
                break;
            case MissionsType.Dress:
                //Dress
                EventDispatcher.Instance.RegisterListener(
                   EventID.OnDressYourCat, (sender, param) => OnDress((string)param), actionB);

                //post event catch data dress know num cm /accs of cat
                if (SimulationInstanceBehaviour.Instance != null)
                {
                    for (int i = 0; i < SimulationInstanceBehaviour.Instance.gardenList.Count; i++)
                    {
                        for (int j = 0; j < SimulationInstanceBehaviour.Instance.gardenList[i].meowList.Count; j++)
                        {
                            string dataD = SimulationInstanceBehaviour.Instance.gardenList[i].meowList[j].IDClothItems();
                            EventDispatcher.Instance.PostEvent(EventID.OnDressYourCat, dataD);
                        }
                    }
                }
                // Runs after the posts above, so the start minute is recorded even if OnDress
                // completes the mission during them.
                MissionValue.CurrentTimeDress = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefDress);
                break;
            case MissionsType.EarnCoins:
                //Earn Coins
                EventDispatcher.Instance.RegisterListener(
                  EventID.OnEarnCoins, (sender, param) => OnEarnCoins((int)param), actionB);
                MissionValue.CurrentTimeEarnCoins = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefEarnCoins);
                break;
            case MissionsType.FeedCats:
                //Feed cat
                EventDispatcher.Instance.RegisterListener(
                  EventID.OnFeedCats, (sender, param) => OnFeedCats((int)param), actionB);
                MissionValue.CurrentFeedCats = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefFeedCats);
                break;
            case MissionsType.Fishing:
                //Fishing
                EventDispatcher.Instance.RegisterListener(
                  EventID.OnFising, (sender, param) => OnFishing((int)param), actionB);
                MissionValue.CurrentTimeFishing = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefFising);
                break;
            case MissionsType.TapCat:
                //Tap cat
                EventDispatcher.Instance.RegisterListener(
                  EventID.OnTapCat, (sender, param) => OnTapCat((int)param), actionB);
                MissionValue.CurrentTimeTapCat = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefTapCat);
                break;
            case MissionsType.TookPhotos:
                //Took photo (special share photo) 
                EventDispatcher.Instance.RegisterListener(
                  EventID.OnTookPhoto, (sender, param) => OnTooksPhoto((MissionValue.TookPhotoType)param), actionB);
                MissionValue.CurrentTimeTookPhoto = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefTookPhoto);
                break;
            case MissionsType.Toy:
                //Toy
                EventDispatcher.Instance.RegisterListener(
                  EventID.OnToy, (sender, param) => OnToy((MissionValue.ToyType)param), actionB);
                MissionValue.CurrentTimeToy = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefToy);
                break;
            case MissionsType.Unbox:
                //Unbox
                EventDispatcher.Instance.RegisterListener(
                  EventID.OnUnbox, (sender, param) => OnUnbox((MissionValue.UnboxType)param), actionB);
                MissionValue.CurrentTimeUnbox = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefUnbox);
                break;
            case MissionsType.UnlockGarden:
                //unlock garden
                EventDispatcher.Instance.RegisterListener(
                   EventID.OnUnlockGadern, (sender, param) => OnUnLockGargen((string)param), actionB);

                //Post event that requires for all unlocked garden or not
                for (int i = 0; i < PlayerData.Current.gardens.Count; i++)
                {
                    if (PlayerData.Current.gardens[i].isUnblock)
                    {
                        EventDispatcher.Instance.PostEvent(EventID.OnUnlockGadern, PlayerData.Current.gardens[i].mID);
                    }
                }
                MissionValue.CurrentTimeUnlockGarden = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefUnlockGarden);
                break;
            case MissionsType.Collect:
                //Collect
                EventDispatcher.Instance.RegisterListener(
                   EventID.OnCollect, (sender, param) => OnCollect((string)param), actionB);
                MissionValue.CurrentTimeCollect = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefCollect);
                break;

            // Like missions complete on a single matching event and record no start time.
            case MissionsType.Like:
                //Like
                EventDispatcher.Instance.RegisterListener(
                  EventID.OnLikeSocial, (sender, param) => OnLike((MissionValue.LikeSocialType)param), actionB);
                break;

            case MissionsType.CollectPiece:
                MissionValue.CurrentTimeCollectPiece = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefCollectPiece);
                EventDispatcher.Instance.RegisterListener(
                    EventID.OnCollectPiece, (sender, param) => OnCollectPiece((int)param), actionB);
                break;
            case MissionsType.CreatePiece:
                MissionValue.CurrentTimeCreatePiece = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefCreatePiece);
                EventDispatcher.Instance.RegisterListener(
                    EventID.OnCreatePiece, (sender, param) => OnCreatePiece((int)param), actionB);
                break;
            case MissionsType.EarnStars:
                MissionValue.CurrentTimeEarnStars = (int)Time.time / 60 + PlayerPrefs.GetInt(MissionValue.prefEarnStars);
                EventDispatcher.Instance.RegisterListener(
                    EventID.OnEarnStars, (sender, param) => OnEarnStars((int)param), actionB);
                break;
        }
    }
    //unregister action when save time and out game
    void RemoveListener(MissionsType type, bool actionB = false)
    {
        // Called when a mission completes. It turns the type's start minute into now minus that
        // value, stores the result under a literal key spelled like the field name, and then
        // unsubscribes. Example: start 6 at minute 9 stores 3. Like only unsubscribes.
        switch (type)
        {
            case MissionsType.EarnCoins:
                //Earn Coins
                MissionValue.CurrentTimeEarnCoins = (int)Time.time / 60 - MissionValue.CurrentTimeEarnCoins;
                PlayerPrefs.SetInt("CurrentTimeEarnCoins", MissionValue.CurrentTimeEarnCoins);
                EventDispatcher.Instance.RemoveListener(
                    EventID.OnEarnCoins, (sender, param) => OnEarnCoins((int)param), actionB);
                break;
            case MissionsType.Dress:
                //Dress
                MissionValue.CurrentTimeDress = (int)Time.time / 60 - MissionValue.CurrentTimeDress;
                PlayerPrefs.SetInt("CurrentTimeDress", MissionValue.CurrentTimeDress);
                EventDispatcher.Instance.RemoveListener(
                   EventID.OnDressYourCat, (sender, param) => OnDress((string)param), actionB);
                break;
            case MissionsType.FeedCats:
                //Feed cat
                MissionValue.CurrentFeedCats = (int)Time.time / 60 - MissionValue.CurrentFeedCats;
                PlayerPrefs.SetInt("CurrentFeedCats", MissionValue.CurrentFeedCats);
                EventDispatcher.Instance.RemoveListener(
                 EventID.OnFeedCats, (sender, param) => OnFeedCats((int)param), actionB);
                break;
            case MissionsType.Fishing:
                //Fishing
                MissionValue.CurrentTimeFishing = (int)Time.time / 60 - MissionValue.CurrentTimeFishing;
                PlayerPrefs.SetInt("CurrentTimeFishing", MissionValue.CurrentTimeFishing);
                EventDispatcher.Instance.RemoveListener(
                  EventID.OnFising, (sender, param) => OnFishing((int)param), actionB);
                break;
            case MissionsType.LevelUp:
                //Level up
                MissionValue.CurrentTimeLevelUp = (int)Time.time / 60 - MissionValue.CurrentTimeLevelUp;
                PlayerPrefs.SetInt("CurrentTimeLevelUp", MissionValue.CurrentTimeLevelUp);
                EventDispatcher.Instance.RemoveListener(
                  EventID.OnLevelUp, (sender, param) => OnLevelUp(), actionB);
                break;
            case MissionsType.TapCat:
                //Tap cat
                MissionValue.CurrentTimeTapCat = (int)Time.time / 60 - MissionValue.CurrentTimeTapCat;
                PlayerPrefs.SetInt("CurrentTimeTapCat", MissionValue.CurrentTimeTapCat);
                EventDispatcher.Instance.RemoveListener(
                 EventID.OnTapCat, (sender, param) => OnTapCat((int)param), actionB);
                break;
            case MissionsType.TookPhotos:
                //Took photo (special share photo) 
                MissionValue.CurrentTimeTookPhoto = (int)Time.time / 60 - MissionValue.CurrentTimeTookPhoto;
                PlayerPrefs.SetInt("CurrentTimeTookPhoto", MissionValue.CurrentTimeTookPhoto);
                EventDispatcher.Instance.RemoveListener(
                  EventID.OnTookPhoto, (sender, param) => OnTooksPhoto((MissionValue.TookPhotoType)param), actionB);
                break;
            case MissionsType.Toy:
                //Toy
                MissionValue.CurrentTimeToy = (int)Time.time / 60 - MissionValue.CurrentTimeToy;
                PlayerPrefs.SetInt("CurrentTimeToy", MissionValue.CurrentTimeToy);
                EventDispatcher.Instance.RemoveListener(
                    EventID.OnToy, (sender, param) => OnToy((MissionValue.ToyType)param), actionB);
                break;
            case MissionsType.Unbox:
                //Unbox
                MissionValue.CurrentTimeUnbox = (int)Time.time / 60 - MissionValue.CurrentTimeUnbox;
                PlayerPrefs.SetInt("CurrentTimeUnbox", MissionValue.CurrentTimeUnbox);
                EventDispatcher.Instance.RemoveListener(
                   EventID.OnUnbox, (sender, param) => OnUnbox((MissionValue.UnboxType)param), actionB);
                break;
            case MissionsType.UnlockGarden:
                //unlock garden
                MissionValue.CurrentTimeUnlockGarden = (int)Time.time / 60 - MissionValue.CurrentTimeUnlockGarden;
                PlayerPrefs.SetInt("CurrentTimeUnlockGarden", MissionValue.CurrentTimeUnlockGarden);
                EventDispatcher.Instance.RemoveListener(
                   EventID.OnUnlockGadern, (sender, param) => OnUnLockGargen((string)param), actionB);
                break;
            case MissionsType.Collect:
                //Collect
                MissionValue.CurrentTimeCollect = (int)Time.time / 60 - MissionValue.CurrentTimeCollect;
                PlayerPrefs.SetInt("CurrentTimeCollect", MissionValue.CurrentTimeCollect);
                EventDispatcher.Instance.RemoveListener(
                    EventID.OnCollect, (sender, param) => OnCollect((string)param), actionB);
                break;
            case MissionsType.Like:
                //Like
                EventDispatcher.Instance.RemoveListener(
                  EventID.OnLikeSocial, (sender, param) => OnLike((MissionValue.LikeSocialType)param), actionB);
                break;

            case MissionsType.CollectPiece:
                MissionValue.CurrentTimeCollectPiece = (int)Time.time / 60 - MissionValue.CurrentTimeCollectPiece;
                PlayerPrefs.SetInt("CurrentTimeCollectPiece", MissionValue.CurrentTimeCollectPiece);
                EventDispatcher.Instance.RemoveListener(
                    EventID.OnCollectPiece, (sender, param) => OnCollectPiece((int)param), actionB);
                break;
            case MissionsType.CreatePiece:
                MissionValue.CurrentTimeCreatePiece = (int)Time.time / 60 - MissionValue.CurrentTimeCreatePiece;
                PlayerPrefs.SetInt("CurrentTimeCreatePiece", MissionValue.CurrentTimeCreatePiece);
                EventDispatcher.Instance.RemoveListener(
                    EventID.OnCreatePiece, (sender, param) => OnCreatePiece((int)param), actionB);
                break;
            case MissionsType.EarnStars:
                MissionValue.CurrentTimeEarnStars = (int)Time.time / 60 - MissionValue.CurrentTimeEarnStars;
                PlayerPrefs.SetInt("CurrentTimeEarnStars", MissionValue.CurrentTimeEarnStars);
                EventDispatcher.Instance.RemoveListener(
                    EventID.OnEarnStars, (sender, param) => OnEarnStars((int)param), actionB);
                break;
        }
    }

    void OnLike(MissionValue.LikeSocialType type)
    {
        // Completes an active Like mission whose social type equals the event's; there is no
        // counter. The saved id lists change only when the id is neither waiting nor completed,
        // but the in-memory move, the finish count, the save and the HUD refresh happen either
        // way.
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType != MissionsType.Like)
            {
                continue;
            }
            if (type == MissionValue.currentMisionActive[i].social)
            {
                MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                if (!PlayerData.Current.waitingForClaimMission.Contains(MissionValue.currentMisionActive[i].id) &&
                    !PlayerData.Current.missionComplete.Contains(MissionValue.currentMisionActive[i].id))
                {
                    PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                    PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                }
                MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                // NumberOfMissionFinish goes up on each completion and down on each claim, in
                // OnClaimFinish and OnClaimFinishSpecial.
                GameConsts.NumberOfMissionFinish++;
                PlayerData.Save();
                UpdateHud();
            }
        }
    }

    /// <summary>
    /// Progress handler for piece collection. Each call checks every active mission against the
    /// event before deciding whether it counts.
    /// </summary>
    void OnCollectPiece(int mID)
    {
        //mID < 0 is not puzzle piece
        if (mID < 0) return;
        // Negative ids are ignored. Other ids are cast to CollectPieceType and must equal the
        // mission's collectPieceType.
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType == MissionsType.CollectPiece &&
                MissionValue.currentMisionActive[i].collectPieceType == (MissionValue.CollectPieceType)mID)
            {
                // Adds one, clamped to 0..totalValue.CollectPiece. Example: target 5 and counter 4
                // give 5, which completes the mission. The counter lives in PlayerData, so
                // progress survives restarts once saved, and OnClaimFinish resets it to 0.
                PlayerData.Current.currentItemProcess["COLLECT_PIECE"] = Mathf.Clamp(PlayerData.Current.currentItemProcess["COLLECT_PIECE"] + 1, 0, totalValue.CollectPiece);
                if (PlayerData.Current.currentItemProcess["COLLECT_PIECE"] >= totalValue.CollectPiece)
                {
                    // The completion steps that the handlers share: unsubscribe the type, move the
                    // mission to waitingForClaim, swap its id from the saved active list to the
                    // saved waiting list, drop it from the active list, raise the finish count and
                    // save.
                    RemoveListener(MissionsType.CollectPiece);
                    MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                    PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                    PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                    MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                    GameConsts.NumberOfMissionFinish++;
                    PlayerData.Save();
                }
                // The HUD refreshes after any matching event, whether or not the mission
                // completed.
                UpdateHud();
            }
        }
    }

    void OnCreatePiece(int mPow)
    {
        // Values of 1 or below are ignored, and 2 is counted as 3 before the cast to
        // CreatePieceType. So events carrying 2 and 3 both count toward a mission whose
        // createPieceType has the value 3.
        if (mPow <= 1)
        {
            return;
        }
        if (mPow == 2)
        {
            mPow = 3;
        }
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType == MissionsType.CreatePiece &&
                MissionValue.currentMisionActive[i].createPieceType == (MissionValue.CreatePieceType)mPow)
            {
                // Adds one to CREATE_PIECE, clamped to totalValue.CreatePiece. Completion follows
                // once the counter reaches the target.
                PlayerData.Current.currentItemProcess["CREATE_PIECE"] = Mathf.Clamp(PlayerData.Current.currentItemProcess["CREATE_PIECE"] + 1, 0, totalValue.CreatePiece);
                if (PlayerData.Current.currentItemProcess["CREATE_PIECE"] >= totalValue.CreatePiece)
                {
                    RemoveListener(MissionsType.CreatePiece);
                    MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                    PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                    PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                    MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                    GameConsts.NumberOfMissionFinish++;
                    PlayerData.Save();
                }
                UpdateHud();
            }
        }
    }

    void OnEarnStars(int num)
    {
        // Negative star counts are ignored. Otherwise the count is added and clamped to the
        // target. Example: counter 18, num 5, target 20 gives 23, clamped to 20, which completes
        // the mission.
        if (num < 0) return;
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType == MissionsType.EarnStars)
            {
                PlayerData.Current.currentItemProcess["EARN_STARS"] = Mathf.Clamp(
                    PlayerData.Current.currentItemProcess["EARN_STARS"] + num, 0, totalValue.EarnStars);
                if (PlayerData.Current.currentItemProcess["EARN_STARS"] >= totalValue.EarnStars)
                {
                    RemoveListener(MissionsType.EarnStars);
                    MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                    PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                    PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                    MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                    GameConsts.NumberOfMissionFinish++;
                    PlayerData.Save();
                }
                UpdateHud();
            }
        }
    }

    void OnCollect(string mID)
    {
        // Maps the collected item id to a CollectType; an id not listed leaves None. Several ids
        // share a type: "0.2" and "0.3" both give StripedBulbs, and each listed id ending in ".5"
        // gives ColorBombs.
        MissionValue.CollectType checkCollectType = MissionValue.CollectType.None;
        switch (mID)
        {
            case "0.0":
                checkCollectType = MissionValue.CollectType.SolidBulbs;
                break;
            case "0.2":
                checkCollectType = MissionValue.CollectType.StripedBulbs;
                break;
            case "0.3":
                checkCollectType = MissionValue.CollectType.StripedBulbs;
                break;
            case "0.4":
                checkCollectType = MissionValue.CollectType.DotsBulbs;
                break;
            case "0.5":
                checkCollectType = MissionValue.CollectType.ColorBombs;
                break;
            case "1.0":
                checkCollectType = MissionValue.CollectType.SolidPines;
                break;
            case "1.2":
                checkCollectType = MissionValue.CollectType.StripedPines;
                break;
            case "1.3":
                checkCollectType = MissionValue.CollectType.StripedPines;
                break;
            case "1.4":
                checkCollectType = MissionValue.CollectType.DotsPines;
                break;
            case "1.5":
                checkCollectType = MissionValue.CollectType.ColorBombs;
                break;
            case "2.0":
                checkCollectType = MissionValue.CollectType.SolidBalls;
                break;
            case "2.2":
                checkCollectType = MissionValue.CollectType.StripedBalls;
                break;
            case "2.3":
                checkCollectType = MissionValue.CollectType.StripedBalls;
                break;
            case "2.4":
                checkCollectType = MissionValue.CollectType.DotsBalls;
                break;
            case "2.5":
                checkCollectType = MissionValue.CollectType.ColorBombs;
                break;
            case "3.0":
                checkCollectType = MissionValue.CollectType.NormalHeart;
                break;
            case "3.2":
                checkCollectType = MissionValue.CollectType.StripedHeart;
                break;
            case "3.3":
                checkCollectType = MissionValue.CollectType.StripedHeart;
                break;
            case "3.4":
                checkCollectType = MissionValue.CollectType.BorderedHeart;
                break;
            case "3.5":
                checkCollectType = MissionValue.CollectType.ColorBombs;
                break;
            case "4.0":
                checkCollectType = MissionValue.CollectType.SolidBow;
                break;
            case "4.2":
                checkCollectType = MissionValue.CollectType.StripedBows;
                break;
            case "4.3":
                checkCollectType = MissionValue.CollectType.StripedBows;
                break;
            case "4.4":
                checkCollectType = MissionValue.CollectType.DotsBows;
                break;
            case "4.5":
                checkCollectType = MissionValue.CollectType.ColorBombs;
                break;
            case "5.0":
                checkCollectType = MissionValue.CollectType.SolidBells;
                break;
            case "5.2":
                checkCollectType = MissionValue.CollectType.StripedBells;
                break;
            case "5.3":
                checkCollectType = MissionValue.CollectType.StripedBells;
                break;
            case "5.4":
                checkCollectType = MissionValue.CollectType.DotsBells;
                break;
            case "5.5":
                checkCollectType = MissionValue.CollectType.ColorBombs;
                break;
            case "7.0":
                checkCollectType = MissionValue.CollectType.CommonBoxes;
                break;
            case "8.0":
                checkCollectType = MissionValue.CollectType.RareBoxes;
                break;
            case "9.0":
                checkCollectType = MissionValue.CollectType.LegendaryBoxes;
                break;
            case "10.0":
                checkCollectType = MissionValue.CollectType.Stars;
                break;
            case "11.0":
                checkCollectType = MissionValue.CollectType.Leaf;
                break;
            case "12.0":
                checkCollectType = MissionValue.CollectType.Ecards;
                break;
            case "13.0":
                checkCollectType = MissionValue.CollectType.EasterEgg;
                break;
        }

        // Only active special missions of type Collect are checked; normal Collect missions do not
        // advance here.
        for (int i = 0; i < MissionValue.currentSpecialMissionActive.Count; i++)
        {
            if (MissionValue.currentSpecialMissionActive[i].missionType != MissionsType.Collect)
                continue;

            if (MissionValue.currentSpecialMissionActive[i].collectType == checkCollectType)
            {
                PlayerData.Current.currentItemProcess["COLLECT"] = Mathf.Clamp(PlayerData.Current.currentItemProcess["COLLECT"] + 1, 0, totalValue.Collect);
                // Equality is enough because the clamp keeps the counter at or below
                // totalValue.Collect. The unsubscribe passes true, matching how special missions
                // register.
                if (PlayerData.Current.currentItemProcess["COLLECT"] == totalValue.Collect)
                {
                    RemoveListener(MissionsType.Collect, true);
                    MissionValue.waitingForSpecialClaim.Add(MissionValue.currentSpecialMissionActive[i]);
                    PlayerData.Current.CurrentSpecialMissionActive.Remove(MissionValue.currentSpecialMissionActive[i].id);
                    PlayerData.Current.WaitingForSpecialClaimMission.Add(MissionValue.currentSpecialMissionActive[i].id);
                    MissionValue.currentSpecialMissionActive.Remove(MissionValue.currentSpecialMissionActive[i]);
                    GameConsts.NumberOfMissionFinish++;
                    PlayerData.Save();
                }
                UpdateHud();
            }
        }
    }

    void OnLevelUp()
    {
        // Completes an active LevelUp mission once the player's level is above the mission's
        // level; there is no counter. Example: a level-5 mission completes when a level-up event
        // arrives with the player at level 6.
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType != MissionsType.LevelUp)
                continue;

            if (MissionValue.currentMisionActive[i].level < PlayerData.Current.Level)
            {
                MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                GameConsts.NumberOfMissionFinish++;
                PlayerData.Save();
                UpdateHud();
            }
        }
    }

    void OnTapCat(int value)
    {
        // Adds the event value to TAPCAT, clamped to 0..totalValue.TapCat. A negative value lowers
        // progress but never below 0.
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType != MissionsType.TapCat)
                continue;

            PlayerData.Current.currentItemProcess["TAPCAT"] = Mathf.Clamp(PlayerData.Current.currentItemProcess["TAPCAT"] + value, 0, totalValue.TapCat);
            if (PlayerData.Current.currentItemProcess["TAPCAT"] >= totalValue.TapCat)
            {
                RemoveListener(MissionsType.TapCat);
                MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                GameConsts.NumberOfMissionFinish++;
                PlayerData.Save();
            }
            // The HUD refreshes for each active TapCat mission on every tap event, completed or
            // not.
            UpdateHud();
        }
    }

    void OnDress(string ListID)
    {
        //check listSpecial
        if (MissionData.Instance.IsLoadSpecialMission)
        {
            // Special Dress missions are checked only when special missions are enabled; the
            // expiry flag is not consulted here.
            for (int i = 0; i < MissionValue.currentSpecialMissionActive.Count; i++)
            {
                if (MissionValue.currentSpecialMissionActive[i].missionType != MissionsType.Dress)
                    continue;

                // The received string is trimmed, lowercased and split on ':'. Example: "
                // Hat1:Bow2 " becomes "hat1" and "bow2". Required ids are trimmed and lowercased
                // the same way before comparing.
                string[] ArrayID = ListID.Trim().ToLower().Split(':');
                List<string> curClothes = new List<string>();
                for (int j = 0; j < ArrayID.Length; j++)
                {
                    curClothes.Add(ArrayID[j].ToLower().Trim());
                }

                int count = 0;
                for (int a = 0; a < MissionValue.currentSpecialMissionActive[i].clothesID.Count; a++)
                {
                    if (curClothes.Contains(MissionValue.currentSpecialMissionActive[i].clothesID[a].ID.Trim().ToLower()))
                    {
                        count++;
                    }
                }

                // Any partial match stores the whole received string, replacing the previous one.
                // OnClaimFinishSpecial clears it.
                if (count > 0)
                {
                    PlayerData.Current.IdListSpecial = string.Empty;
                    PlayerData.Current.IdListSpecial = ListID;
                }

                // Completes when every required id is found in the received list. A mission with
                // an empty clothesID list completes on any dress event, since 0 >= 0.
                if (count >= MissionValue.currentSpecialMissionActive[i].clothesID.Count)
                {
                    RemoveListener(MissionsType.Dress);
                    MissionValue.waitingForSpecialClaim.Add(MissionValue.currentSpecialMissionActive[i]);
                    PlayerData.Current.WaitingForSpecialClaimMission.Add(MissionValue.currentSpecialMissionActive[i].id);
                    PlayerData.Current.CurrentSpecialMissionActive.Remove(MissionValue.currentSpecialMissionActive[i].id);
                    MissionValue.currentSpecialMissionActive.Remove(MissionValue.currentSpecialMissionActive[i]);
                    GameConsts.NumberOfMissionFinish++;
                    PlayerData.Save();
                }
                UpdateHud();
            }
        }

        //check list mission normal, dress clothes
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            // Normal Dress missions follow the same matching, but store the string in IdList and
            // move the mission to waitingForClaim.
            if (MissionValue.currentMisionActive[i].misionType != MissionsType.Dress)
                continue;

            string[] ArrayID = ListID.Trim().ToLower().Split(':');
            List<string> curClothes = new List<string>();
            for (int j = 0; j < ArrayID.Length; j++)
            {
                curClothes.Add(ArrayID[j].ToLower().Trim());
            }

            int count = 0;
            for (int a = 0; a < MissionValue.currentMisionActive[i].clothesID.Count; a++)
            {
                if (curClothes.Contains(MissionValue.currentMisionActive[i].clothesID[a].ID.Trim().ToLower()))
                {
                    count++;
                }
            }

            if (count > 0)
            {
                PlayerData.Current.IdList = string.Empty;
                PlayerData.Current.IdList = ListID;
            }

            if (count >= MissionValue.currentMisionActive[i].clothesID.Count)
            {
                RemoveListener(MissionsType.Dress);
                MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                GameConsts.NumberOfMissionFinish++;
                PlayerData.Save();
            }
            UpdateHud();
        }
    }

    void OnEarnCoins(int Value)
    {
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType != MissionsType.EarnCoins)
                continue;

            // Adds the coin amount to EARNCOINS, clamped to 0..totalValue.EarnCoins.
            PlayerData.Current.currentItemProcess["EARNCOINS"] = Mathf.Clamp(PlayerData.Current.currentItemProcess["EARNCOINS"] + Value, 0, totalValue.EarnCoins);
            if (PlayerData.Current.currentItemProcess["EARNCOINS"] >= totalValue.EarnCoins)
            {
                RemoveListener(MissionsType.EarnCoins);
                MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                GameConsts.NumberOfMissionFinish++;
                PlayerData.Save();
            }
            UpdateHud();
        }
    }

    void OnFeedCats(int value)
    {
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType != MissionsType.FeedCats)
                continue;

            // Each event counts as one feeding; the value parameter is not used.
            PlayerData.Current.currentItemProcess["FEEDCATS"] = Mathf.Clamp(PlayerData.Current.currentItemProcess["FEEDCATS"] + 1, 0, totalValue.FeedCats);
            if (PlayerData.Current.currentItemProcess["FEEDCATS"] >= totalValue.FeedCats)
            {
                RemoveListener(MissionsType.FeedCats);
                MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                GameConsts.NumberOfMissionFinish++;
                PlayerData.Save();
            }
            UpdateHud();
        }
    }

    void OnFishing(int value)
    {
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType != MissionsType.Fishing)
                continue;

            // Adds the event's value to FISHING, clamped to 0..totalValue.Fishing.
            PlayerData.Current.currentItemProcess["FISHING"] = Mathf.Clamp(PlayerData.Current.currentItemProcess["FISHING"] + value, 0, totalValue.Fishing);
            if (PlayerData.Current.currentItemProcess["FISHING"] >= totalValue.Fishing)
            {
                RemoveListener(MissionsType.Fishing);
                MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                GameConsts.NumberOfMissionFinish++;
                PlayerData.Save();
            }
            UpdateHud();
        }
    }

    void OnTooksPhoto(MissionValue.TookPhotoType type)
    {
        // Photo missions come in two kinds. A mission with requireSharephoto completes only after
        // a share confirmation, handled by WaitingForSharePhoto. The rest complete as soon as a
        // photo of their tookPhotoType is taken.
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType != MissionsType.TookPhotos)
                continue;

            if (!IsCallingSharePhoto && MissionValue.currentMisionActive[i].requireSharephoto &&
                type == MissionValue.currentMisionActive[i].tookPhotoType)
            {
                // Setting shareSocial to Other marks the share as pending, and the coroutine waits
                // until other code changes it. Any earlier wait is stopped first.
                IsCallingSharePhoto = true;
                GameConsts.shareSocial = ShareSocial.Other;
                if (!ReferenceEquals(LastClaled, null))
                {
                    StopCoroutine(LastClaled);
                }
                // The index is read into a mission reference as the coroutine starts, before the
                // first yield.
                LastClaled = StartCoroutine(WaitingForSharePhoto(i));
            }

            if (type == MissionValue.currentMisionActive[i].tookPhotoType &&
                !MissionValue.currentMisionActive[i].requireSharephoto)
            {
                MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                GameConsts.NumberOfMissionFinish++;
                PlayerData.Save();
                UpdateHud();
            }
        }
    }

    /// <summary>
    /// Polls every 0.2 seconds while shareSocial is Other. If it turns True and the mission is
    /// still active, the mission moves to waiting-for-claim; any other value just ends the wait.
    /// Either way the pending flag and shareSocial are reset so another share can start.
    /// </summary>
    IEnumerator WaitingForSharePhoto(int Index)
    {
        MissionItems mission = MissionValue.currentMisionActive[Index];
        while (GameConsts.shareSocial == ShareSocial.Other)
        {
            yield return new WaitForSeconds(.2f);
        }

        if (GameConsts.shareSocial == ShareSocial.True && MissionValue.currentMisionActive.Contains(mission))
        {
            // The mission was taken from Index when the wait began, so later changes to the order
            // of currentMisionActive do not affect which mission is moved.
            MissionValue.waitingForClaim.Add(mission);
            PlayerData.Current.waitingForClaimMission.Add(mission.id);
            PlayerData.Current.CurrentMissionActive.Remove(mission.id);
            MissionValue.currentMisionActive.Remove(mission);
            GameConsts.NumberOfMissionFinish++;
            PlayerData.Save();
            UpdateHud();
        }
        IsCallingSharePhoto = false;
        GameConsts.shareSocial = ShareSocial.Other;
    }

    void OnToy(MissionValue.ToyType type)
    {
        //check special mission
        if (MissionData.Instance.IsLoadSpecialMission)
        {
            // Special Toy missions count in SPECIAL_TOY and compare against their own
            // TotalProcess, not totalValue. Only the IsLoadSpecialMission flag is checked here.
            for (int i = 0; i < MissionValue.currentSpecialMissionActive.Count; i++)
            {
                if (MissionValue.currentSpecialMissionActive[i].missionType != MissionsType.Toy)
                    continue;

                if (type == MissionValue.currentSpecialMissionActive[i].toyType)
                {
                    PlayerData.Current.currentItemProcess["SPECIAL_TOY"] = Mathf.Clamp(PlayerData.Current.currentItemProcess["SPECIAL_TOY"] + 1, 0, MissionValue.currentSpecialMissionActive[i].TotalProcess);
                    if (PlayerData.Current.currentItemProcess["SPECIAL_TOY"] >= MissionValue.currentSpecialMissionActive[i].TotalProcess)
                    {
                        RemoveListener(MissionsType.Toy, true);
                        MissionValue.waitingForSpecialClaim.Add(MissionValue.currentSpecialMissionActive[i]);
                        PlayerData.Current.WaitingForSpecialClaimMission.Add(MissionValue.currentSpecialMissionActive[i].id);
                        PlayerData.Current.CurrentSpecialMissionActive.Remove(MissionValue.currentSpecialMissionActive[i].id);
                        MissionValue.currentSpecialMissionActive.Remove(MissionValue.currentSpecialMissionActive[i]);
                        GameConsts.NumberOfMissionFinish++;
                        PlayerData.Save();
                    }
                    UpdateHud();
                }
            }
        }
        //check normal mission
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType != MissionsType.Toy)
                continue;

            // Normal Toy missions count matching toy types in TOY against totalValue.Toy.
            if (MissionValue.currentMisionActive[i].toyType == type)
            {
                PlayerData.Current.currentItemProcess["TOY"] = Mathf.Clamp(PlayerData.Current.currentItemProcess["TOY"] + 1, 0, totalValue.Toy);
                if (PlayerData.Current.currentItemProcess["TOY"] >= totalValue.Toy)
                {
                    RemoveListener(MissionsType.Toy);
                    if (MissionData.Instance.IsLoadSpecialMission)
                    {
                        RemoveListener(MissionsType.Toy);
                    }
                    MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                    PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                    PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                    MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                    GameConsts.NumberOfMissionFinish++;
                    PlayerData.Save();
                }
                UpdateHud();
            }
        }
    }

    void OnUnbox(MissionValue.UnboxType type)
    {
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType != MissionsType.Unbox)
                continue;

            // Each unbox of the mission's unboxType adds one to UNBOX, clamped to the target.
            if (type == MissionValue.currentMisionActive[i].unboxType)
            {
                PlayerData.Current.currentItemProcess["UNBOX"] = Mathf.Clamp(PlayerData.Current.currentItemProcess["UNBOX"] + 1, 0, totalValue.Unbox);
                if (PlayerData.Current.currentItemProcess["UNBOX"] >= totalValue.Unbox)
                {
                    RemoveListener(MissionsType.Unbox);
                    MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                    PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                    PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                    MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                    GameConsts.NumberOfMissionFinish++;
                    PlayerData.Save();
                }
                UpdateHud();
            }
        }
    }

    void OnUnLockGargen(string mID)
    {
        // Maps the garden id string to a GardenType; an id not listed leaves None.
        MissionValue.GardenType checkGardenType = MissionValue.GardenType.None;
        switch (mID)
        {
            case "GardenFall":
                checkGardenType = MissionValue.GardenType.RedLeveasGarden;
                break;
            case "GardenWinter":
                checkGardenType = MissionValue.GardenType.FrozenBamBooGarden;
                break;
            case "GardenGalaxy":
                checkGardenType = MissionValue.GardenType.GalaxyGarden;
                break;
            case "GardenCandy":
                checkGardenType = MissionValue.GardenType.CandyGarden;
                break;
            case "GardenHeaven":
                checkGardenType = MissionValue.GardenType.SkyLand;
                break;
            case "GardenSpaceship":
                checkGardenType = MissionValue.GardenType.SpaceStation;
                break;
            case "GardenCrystal":
                checkGardenType = MissionValue.GardenType.Crystal;
                break;
            case "GardenWonderLand":
                checkGardenType = MissionValue.GardenType.WonderLand;
                break;
            case "GardenChess":
                checkGardenType = MissionValue.GardenType.ChessPlayground;
                break;
            case "GardenRoseCastle":
                checkGardenType = MissionValue.GardenType.RoseCastle;
                break;
        }

        //check garden special
        if (MissionData.Instance.IsLoadSpecialMission)
        {
            // A special UnlockGarden mission completes on the first event whose garden type
            // matches; there is no counter.
            for (int i = 0; i < MissionValue.currentSpecialMissionActive.Count; i++)
            {
                if (MissionValue.currentSpecialMissionActive[i].missionType != MissionsType.UnlockGarden)
                    continue;

                if (checkGardenType == MissionValue.currentSpecialMissionActive[i].gardenType)
                {
                    RemoveListener(MissionsType.UnlockGarden, true);
                    MissionValue.waitingForSpecialClaim.Add(MissionValue.currentSpecialMissionActive[i]);
                    PlayerData.Current.WaitingForSpecialClaimMission.Add(MissionValue.currentSpecialMissionActive[i].id);
                    PlayerData.Current.CurrentSpecialMissionActive.Remove(MissionValue.currentSpecialMissionActive[i].id);
                    MissionValue.currentSpecialMissionActive.Remove(MissionValue.currentSpecialMissionActive[i]);
                    GameConsts.NumberOfMissionFinish++;
                    PlayerData.Save();
                    UpdateHud();
                }
            }
        }

        //check normal mission
        for (int i = 0; i < MissionValue.currentMisionActive.Count; i++)
        {
            if (MissionValue.currentMisionActive[i].misionType != MissionsType.UnlockGarden)
                continue;

            if (checkGardenType == MissionValue.currentMisionActive[i].gardenType)
            {
                // SkyLand needs 1, and WonderLand needs 2, in GardernUnlock. Otherwise the method
                // returns at once, so later active missions are not checked for this event.
                if (checkGardenType == MissionValue.GardenType.SkyLand && !PlayerData.Current.GardernUnlock.Contains(1))
                {
                    return;
                }
                if (checkGardenType == MissionValue.GardenType.WonderLand && !PlayerData.Current.GardernUnlock.Contains(2))
                {
                    return;
                }

                RemoveListener(MissionsType.UnlockGarden);
                if (MissionData.Instance.IsLoadSpecialMission) { RemoveListener(MissionsType.UnlockGarden); }
                MissionValue.waitingForClaim.Add(MissionValue.currentMisionActive[i]);
                PlayerData.Current.waitingForClaimMission.Add(MissionValue.currentMisionActive[i].id);
                PlayerData.Current.CurrentMissionActive.Remove(MissionValue.currentMisionActive[i].id);
                MissionValue.currentMisionActive.Remove(MissionValue.currentMisionActive[i]);
                GameConsts.NumberOfMissionFinish++;
                PlayerData.Save();
                UpdateHud();
            }
        }
    }

    void OnDiamondReward(int param)
    {
        // Adds straight to the saved total. Saving and the coin and diamond display refresh come
        // from the claim handlers.
        PlayerData.Current.diamond += param;
    }

    void OnFishReward(int param)
    {
        // Runs the reward through a coroutine so it can be delayed.
        StartCoroutine(RewardFish(param));
    }

    /// <summary>
    /// Adds the fish after a one-second scaled-time delay, then updates the food bowl with the new
    /// total. If this GameObject is deactivated or destroyed during the wait, the coroutine stops
    /// and the fish are not added.
    /// </summary>
    IEnumerator RewardFish(int param)
    {
        yield return new WaitForSeconds(1);
        PlayerData.Current.fish += param;
        SimulationInstanceBehaviour.Instance.foodBowl.UpdateFoodNumber(PlayerData.Current.fish);
    }

    void OnCoinReward(int param)
    {
        PlayerData.Current.coin += param;
    }

    void OnStarReward(int param)
    {
        // Passes param * 5 as the third argument, along with the current level and exp. Example: 3
        // stars pass 15.
        SimulationInstanceBehaviour.Instance.calculateLevelUp(
               PlayerData.Current.Level,
               PlayerData.Current.exp,
               param * 5);

    }

    void OnClaimFinishSpecial(SpecialMissionItems items)
    {        //reset current process list 
        // Resets the per-type progress first, even when the item turns out not to be waiting for
        // claim.
        switch (items.missionType)
        {
            case MissionsType.Collect:
                PlayerData.Current.currentItemProcess["COLLECT"] = 0;
                break;
            case MissionsType.Dress:
                PlayerData.Current.IdListSpecial = string.Empty;
                break;
            case MissionsType.Toy:
                PlayerData.Current.currentItemProcess["SPECIAL_TOY"] = 0;
                break;
        }

        // Only a waiting mission is marked complete. An exception in this block, including one
        // from DoAction, is swallowed, and the refill still runs.
        if (MissionValue.waitingForSpecialClaim.Contains(items))
        {
            try
            {
                PlayerData.Current.MissionSpecialComplete.Add(items.id);
                MissionValue.waitingForSpecialClaim.Remove(items);
                PlayerData.Current.WaitingForSpecialClaimMission.Remove(items.id);
                GameConsts.NumberOfMissionFinish--;

                if (MissionData.Instance.IsLoadSpecialMission)
                {
                    // Runs the action attached to the special mission through its idAction.
                    ActionMission.Instance.DoAction(items.idAction);
                }
            }
            catch
            {

            }
            // Runs Instance to stage the next special mission and rebuilds the special HUD
            // section.
            OnResetSpecialMission();
        }
        // The coin, diamond and level displays are refreshed and the data saved even when nothing
        // was claimed.
        SimulationInstanceBehaviour.Instance.UpdateCoinAndDiamond(true);
        SimulationInstanceBehaviour.Instance.UpdateLevelUI();
        PlayerData.Save();
    }

    void OnClaimFinish(MissionItems items)
    {
        //reset current process list
        switch (items.misionType)
        {
            // Resets the claimed type's counter. LevelUp, TookPhotos and UnlockGarden keep none,
            // and Dress clears the saved outfit string.
            case MissionsType.EarnCoins:
                PlayerData.Current.currentItemProcess["EARNCOINS"] = 0;
                break;
            case MissionsType.FeedCats:
                PlayerData.Current.currentItemProcess["FEEDCATS"] = 0;
                break;
            case MissionsType.Fishing:
                PlayerData.Current.currentItemProcess["FISHING"] = 0;
                break;
            case MissionsType.Dress:
                PlayerData.Current.IdList = string.Empty;
                break;
            case MissionsType.LevelUp:
                break;
            case MissionsType.TapCat:
                PlayerData.Current.currentItemProcess["TAPCAT"] = 0;
                break;
            case MissionsType.TookPhotos:
                break;
            case MissionsType.Toy:
                PlayerData.Current.currentItemProcess["TOY"] = 0;
                break;
            case MissionsType.UnlockGarden:
                break;
            case MissionsType.Unbox:
                PlayerData.Current.currentItemProcess["UNBOX"] = 0;
                break;
            case MissionsType.CollectPiece:
                PlayerData.Current.currentItemProcess["COLLECT_PIECE"] = 0;
                break;
            case MissionsType.CreatePiece:
                PlayerData.Current.currentItemProcess["CREATE_PIECE"] = 0;
                break;
            case MissionsType.EarnStars:
                PlayerData.Current.currentItemProcess["EARN_STARS"] = 0;
                break;
        }

        // A claim counts only for an item in waitingForClaim. Its id then goes into
        // missionComplete, so Instance prunes it from the pool and never stages it again.
        if (MissionValue.waitingForClaim.Contains(items))
        {
            try
            {
                PlayerData.Current.missionComplete.Add(items.id);
                MissionValue.waitingForClaim.Remove(items);
                PlayerData.Current.waitingForClaimMission.Remove(items.id);
                GameConsts.NumberOfMissionFinish--;
            }
            catch
            {

            }
            //callback for update
            //claim waiting list  ->  active mission -> current mission 
            OnResetNewMission();
        }
        SimulationInstanceBehaviour.Instance.UpdateCoinAndDiamond(true);
        SimulationInstanceBehaviour.Instance.UpdateLevelUI();
        PlayerData.Save();
    }

    //If the player skips missions directly in Debug UI, their process will be updated directly 
    public void DoSkipMission(int missionID, bool SpecialMission = false)
    {
        // Sends a mission straight to completed without passing through waiting-for-claim, so
        // NumberOfMissionFinish and the type's progress counter and listener are left as they are.
        // A special skip looks the id up in currentSpecialMission, a normal skip in
        // currentMisionActive. An id that is not found only triggers the refill.
        if (SpecialMission)
        {
            SpecialMissionItems itemSpecial = MissionValue.currentSpecialMission.Find((item) => { return item.id == missionID; });
            try
            {
                if (itemSpecial != null)
                {
                    PlayerData.Current.MissionSpecialComplete.Add(itemSpecial.id);
                    MissionValue.currentSpecialMission.Remove(itemSpecial);
                    PlayerData.Current.CurrentSpecialMissionActive.Remove(itemSpecial.id);
                }
            }
            catch
            {

            }
            //callback for update
            //claim waiting list  ->  active mission -> current mission 
            OnResetSpecialMission();
        }
        else //normal mission
        {
            // The normal path forwards false to OnResetNewMission, which passes it on to
            // MissionHud.ResetLayout.
            MissionItems itemNormal = MissionValue.currentMisionActive.Find((item) => { return item.id == missionID; });
            try
            {
                if (itemNormal != null)
                {
                    PlayerData.Current.missionComplete.Add(itemNormal.id);
                    MissionValue.currentMisionActive.Remove(itemNormal);
                    PlayerData.Current.CurrentMissionActive.Remove(itemNormal.id);
                }
            }
            catch
            {

            }
            //callback for update
            //claim waiting list  ->  active mission -> current mission 
            OnResetNewMission(false);
        }

        SimulationInstanceBehaviour.Instance.UpdateCoinAndDiamond(true);
        SimulationInstanceBehaviour.Instance.UpdateLevelUI();
        PlayerData.Save();
    }

    /// <summary>
    /// Refills slots through Instance only when fewer than three normal missions are waiting,
    /// active or staged, then rebuilds the HUD layout; otherwise it just refreshes the HUD.
    /// Example: a claim that leaves 2 lets Instance stage one more.
    /// </summary>
    void OnResetNewMission(bool waitingForReset = true)
    {
        //mission active ,waiting for claim
        if (MissionValue.waitingForClaim.Count + MissionValue.currentMisionActive.Count + MissionValue.currentMission.Count < 3)
        {
            Instance();
            MissionHud.Instance.ResetLayout(waitingForReset);
        }
        else
        {
            UpdateHud();
        }
    }

    /// <summary>
    /// Always runs Instance, which also retries the normal fill when fewer than three normal
    /// missions are held, then rebuilds the special HUD section.
    /// </summary>
    public void OnResetSpecialMission()
    {
        Instance();
        MissionHud.Instance.ResetSpecialMission();
    }

    /// <summary>
    /// Every progress and completion path refreshes the HUD through here, so nothing is drawn until
    /// ReadyForUpdate is set.
    /// </summary>
    void UpdateHud()
    {
        if (!ReadyForUpdate) return;
        MissionHud.Instance.UpdateHud();
    }
}
