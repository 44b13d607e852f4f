/*
 * Loads mission definitions from JSON text assets into typed lists and works out icon ids for
 * them. Init is the entry point. It first resets the player's stored special-mission progress when
 * a different special file is configured. It then reads the action sheet, the special-mission
 * sheet and the regular-mission sheet, each a "Sheet1" array, into string-typed load records and
 * converts their fields with the private parse helpers. Regular missions are cut off at a level
 * window based on PlayerData.Current.Level. Init ends by checking the special-mission deadline
 * and, while it has not passed, polling it every second; other code can reach the data through the
 * static Instance and the copying InitMission and InitSpecialMission accessors.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using JSON;


/// <summary>
/// Must sit on a scene object, so that Awake can publish Instance and Unity's Invoke scheduling can
/// drive InvokeTimeEnd. Every list built from the sheets stays null until Init runs.
/// </summary>
public class MissionData : MonoBehaviour
{
    [Header("Time")]
    [Tooltip("Time To End Special Mission")]
    public DateTime TimeEnd = new DateTime(2018, 2, 16);

    [Header("Action Mission")]
    public TextAsset actionFile;

    [Header("Data Config")]
    [SerializeField]
    TextAsset datasFile;
    [Header("Datas")]
    protected List<MissionItems> missionItems;

    [SerializeField]
    protected List<IDIcon> idIcon;
    public List<IDIcon> IDIcon
    {
        get { return idIcon; }
    }

    /// <summary>
    /// Raw string records kept after Init has converted them into missionItems. They hold only the
    /// rows inside the level window.
    /// </summary>
    protected List<MissionLoad> missionLoad;

    [HideInInspector]
    public  bool IsLoadSpecialMission = false;

    [HideInInspector]
    public SpecialMission SpecialMission;

    [HideInInspector]
    public TextAsset SpecialDataFile;

    [HideInInspector]
    public List<IDIcon> IdSpecialIcon;


    public List<IDIcon> IDSpecialIcon
    {
        get { return IdSpecialIcon; }
    }

    [SerializeField]
    protected List<IDIcon> iDIconCollect;
    public List<IDIcon> IDIconCollect
    {
        get { return iDIconCollect; }
    }
    /// <summary>
    /// Created again, empty, on every Init even when no special file is loaded. InitSpecialMission
    /// therefore returns an empty list in that case instead of failing.
    /// </summary>
    protected List<SpecialMissionItems> specialMissionItems;
    protected List<SpecialMissionLoad> specialMissionLoad;

    /// <summary>
    /// Both action lists are allocated only when actionFile is assigned, so they are null
    /// otherwise.
    /// </summary>
    protected List<ActionItems> actionItems;
    protected List<ActionLoad> actionLoad;

    public List<MissionItems> MissionItems
    {
        get { return missionItems; }
    }

    public List<SpecialMissionItems> SpecialMissionItems
    {
        get
        {
            return specialMissionItems;
        }
    }

    public List<ActionItems> ActionItems
    {
        get
        {
            return actionItems;
        }
    }

    public bool IsLoadActionItem
    {
        // Set to true only inside Init, and only when actionFile is present; it stays false by
        // default.
        get; protected set;
    }
    /// <summary>
    /// Holds whichever instance ran Awake last, and nothing here clears it when that object is
    /// destroyed.
    /// </summary>
    public static MissionData Instance;
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Returns an icon id for a special item without storing it; ValidateIconMission, by contrast,
    /// writes to the item. Toy missions get a non-zero id only for Carrot, and Collect missions map
    /// each collect type to its own number. Any other mission type, and any unlisted subtype, falls
    /// through to 0. Several listed types, such as None, StripedBalls and Weaths, also yield 0, so
    /// a result of 0 does not identify one type.
    /// </summary>
    public int ValidateIconCollect(SpecialMissionItems items)
    {
        int iconID = 0;

        switch (items.missionType)
        {
            case MissionsType.Toy:
                {
                    switch (items.toyType)
                    {
                        case MissionValue.ToyType.Carrot:
                            iconID = 32;
                            break;
                    }
                }
                break;
            case MissionsType.Collect:
                {
                    switch (items.collectType)
                    {
                        case MissionValue.CollectType.ColorBombs:
                            iconID = 25;
                            break;
                        case MissionValue.CollectType.CommonBoxes:
                            iconID = 7;
                            break;
                        case MissionValue.CollectType.DotsBalls:
                            iconID = 27;
                            break;
                        case MissionValue.CollectType.DotsBells:
                            iconID = 2;
                            break;
                        case MissionValue.CollectType.DotsBows:
                            iconID = 5;
                            break;
                        case MissionValue.CollectType.DotsBulbs:
                            iconID = 24;
                            break;
                        case MissionValue.CollectType.DotsPines:
                            iconID = 3;
                            break;
                        case MissionValue.CollectType.Leaf:
                            iconID = 29;
                            break;
                        case MissionValue.CollectType.Ecards:
                            iconID = 30;
                            break;
                        case MissionValue.CollectType.EasterEgg:
                            iconID = 31;
                            break;
                        case MissionValue.CollectType.BorderedHeart:
                            iconID = 15;
                            break;
                        case MissionValue.CollectType.LegendaryBoxes:
                            iconID = 13;
                            break;
                        case MissionValue.CollectType.None:
                            iconID = 0;
                            break;
                        case MissionValue.CollectType.RareBoxes:
                            iconID = 19;
                            break;
                        case MissionValue.CollectType.SolidBalls:
                            iconID = 20;
                            break;
                        case MissionValue.CollectType.SolidBells:
                            iconID = 22;
                            break;
                        case MissionValue.CollectType.SolidBow:
                            iconID = 1;
                            break;
                        case MissionValue.CollectType.SolidBulbs:
                            iconID = 17;
                            break;
                        case MissionValue.CollectType.SolidPines:
                            iconID = 26;
                            break;
                        case MissionValue.CollectType.NormalHeart:
                            iconID = 9;
                            break;
                        case MissionValue.CollectType.Stars:
                            iconID = 23;
                            break;
                        case MissionValue.CollectType.StripedBalls:
                            iconID = 0;
                            break;
                        case MissionValue.CollectType.StripedBells:
                            iconID = 6;
                            break;
                        case MissionValue.CollectType.StripedBows:
                            iconID = 16;
                            break;
                        case MissionValue.CollectType.StripedBulbs:
                            iconID = 18;
                            break;
                        case MissionValue.CollectType.StripedPines:
                            iconID = 8;
                            break;
                        case MissionValue.CollectType.StripedHeart:
                            iconID = 28;
                            break;
                        case MissionValue.CollectType.Weaths:
                            iconID = 0;
                            break;
                    }
                }
                break;
        }
        return iconID;
    }

    /// <summary>
    /// Init calls this for each special row after that row's fields are filled, so every special
    /// item ends up with iconID 0 whatever its type. A type-based id is available from
    /// ValidateIconCollect, which returns it rather than storing it.
    /// </summary>
    public void ValidateIconSpecialMission(SpecialMissionItems items)
    {
        items.iconID = 0;
    }

    /// <summary>
    /// Writes IconId on the item in place, using a numbering separate from ValidateIconCollect's.
    /// There is no default branch: a mission type without a case here (such as Collect or None), or
    /// an unlisted subtype, leaves the item's existing IconId unchanged. Single-icon types
    /// (LevelUp, Dress, EarnCoins, FeedCats, Fishing, TapCat, EarnStars) ignore their subtype
    /// fields.
    /// </summary>
    public void ValidateIconMission(MissionItems items)
    {
        switch (items.misionType)
        {
            case MissionsType.LevelUp:
                {
                    items.IconId = 7;
                }
                break;
            case MissionsType.Dress:
                {
                    items.IconId = 1;
                }
                break;
            case MissionsType.EarnCoins:
                {
                    items.IconId = 2;
                }
                break;
            case MissionsType.FeedCats:
                {
                    items.IconId = 3;
                }
                break;
            // For Toy, the id depends only on toyType; a toyType of None keeps the previous
            // IconId.
            case MissionsType.Toy:
                switch (items.toyType)
                {
                    case MissionValue.ToyType.Chili:
                        items.IconId = 4;
                        break;
                    case MissionValue.ToyType.GiantDonut:
                        items.IconId = 6;
                        break;
                    case MissionValue.ToyType.Mouse:
                        items.IconId = 8;
                        break;
                    case MissionValue.ToyType.Bone:
                        items.IconId = 0;
                        break;
                    case MissionValue.ToyType.Ball:
                        items.IconId = 42;
                        break;
                    case MissionValue.ToyType.Candy:
                        items.IconId = 43;
                        break;
                    case MissionValue.ToyType.Carrot:
                        items.IconId = 44;
                        break;
                    case MissionValue.ToyType.Chocolate:
                        items.IconId = 45;
                        break;
                    case MissionValue.ToyType.Cupcake:
                        items.IconId = 46;
                        break;
                    case MissionValue.ToyType.Firework:
                        items.IconId = 47;
                        break;
                    case MissionValue.ToyType.MusicBox:
                        items.IconId = 48;
                        break;
                }
                break;
            case MissionsType.Fishing:
                {
                    items.IconId = 5;
                }

                break;
            case MissionsType.TapCat:
                {
                    items.IconId = 9;
                }

                break;
            // The TalkingCats and XmassTree photo types, which ParseStringToTookPhotoType can
            // produce, have no case here and so keep their previous IconId.
            case MissionsType.TookPhotos:
                {
                    switch (items.tookPhotoType)
                    {
                        case MissionValue.TookPhotoType.ChasingCat:
                            items.IconId = 10;
                            break;
                        case MissionValue.TookPhotoType.EattingCat:
                            items.IconId = 11;
                            break;
                        case MissionValue.TookPhotoType.hungryCat:
                            items.IconId = 12;
                            break;
                        case MissionValue.TookPhotoType.SleepingCat:
                            items.IconId = 13;
                            break;
                        case MissionValue.TookPhotoType.TalkingCat:
                            items.IconId = 27;
                            break;
                        case MissionValue.TookPhotoType.GiantCats:
                            items.IconId = 28;
                            break;
                    }
                }

                break;
            case MissionsType.Unbox:
                {
                    switch (items.unboxType)
                    {
                        case MissionValue.UnboxType.CommonBox:
                            items.IconId = 15;
                            break;
                        case MissionValue.UnboxType.RareBox:
                            items.IconId = 20;
                            break;
                        case MissionValue.UnboxType.LegenDary:
                            items.IconId = 18;
                            break;
                        case MissionValue.UnboxType.Time:
                            items.IconId = 14;
                            break;
                        case MissionValue.UnboxType.Hat:
                            items.IconId = 17;
                            break;
                        case MissionValue.UnboxType.Neck:
                            items.IconId = 19;
                            break;
                        case MissionValue.UnboxType.Face:
                            items.IconId = 16;
                            break;
                        case MissionValue.UnboxType.Wing:
                            items.IconId = 21;
                            break;
                    }
                }

                break;
            case MissionsType.UnlockGarden:
                {
                    switch (items.gardenType)
                    {
                        case MissionValue.GardenType.CandyGarden:
                            items.IconId = 22;
                            break;
                        case MissionValue.GardenType.FrozenBamBooGarden:
                            items.IconId = 23;
                            break;
                        case MissionValue.GardenType.GalaxyGarden:
                            items.IconId = 24;
                            break;
                        case MissionValue.GardenType.RedLeveasGarden:
                            items.IconId = 25;
                            break;
                        case MissionValue.GardenType.SkyLand:
                            items.IconId = 35;
                            break;
                        case MissionValue.GardenType.SpaceStation:
                            items.IconId = 36;
                            break;
                        case MissionValue.GardenType.Crystal:
                            items.IconId = 37;
                            break;
                        case MissionValue.GardenType.WonderLand:
                            items.IconId = 38;
                            break;
                        case MissionValue.GardenType.ChessPlayground:
                            items.IconId = 39;
                            break;
                        case MissionValue.GardenType.RoseCastle:
                            items.IconId = 40;
                            break;
                    }
                }
                break;
            case MissionsType.Like:
                {
                    switch (items.social)
                    {
                        case MissionValue.LikeSocialType.Facebook:
                            items.IconId = 29;
                            break;
                        case MissionValue.LikeSocialType.Twitter:
                            items.IconId = 30;
                            break;
                    }
                }
                break;
            // Only Red has an id; the other piece colours returned by
            // ParseStringToCollectPieceType leave IconId as it was.
            case MissionsType.CollectPiece:
                {
                    switch (items.collectPieceType)
                    {
                        case MissionValue.CollectPieceType.Red:
                            items.IconId = 31;
                            break;
                    }
                }
                break;
            case MissionsType.CreatePiece:
                {
                    switch (items.createPieceType)
                    {
                        case MissionValue.CreatePieceType.Striped:
                            items.IconId = 32;
                            break;
                        case MissionValue.CreatePieceType.Bordered:
                            items.IconId = 33;
                            break;
                        case MissionValue.CreatePieceType.Rainbow:
                            items.IconId = 34;
                            break;
                    }
                }
                break;
            case MissionsType.EarnStars:
                {
                    items.IconId = 41;
                }
                break;

        }
    }

    /// <summary>
    /// Polled through Invoke by name, so renaming this method also requires changing the strings
    /// passed to InvokeRepeating and CancelInvoke. It acts only on the first tick at which the
    /// deadline has passed and the flag is still false. If the flag was already set elsewhere, a
    /// running repetition keeps calling this method, but the calls do nothing.
    /// </summary>
    public void InvokeTimeEnd()
    {
        // Compares against local time, so the deadline follows the device's clock and time zone.
        if (!PlayerData.Current.IsSpecialMissionExpired && TimeEnd < DateTime.Now)
        {
            PlayerData.Current.IsSpecialMissionExpired = true;
            // Cancels every pending "InvokeTimeEnd" call on this behaviour, including any
            // duplicates scheduled by repeated Init calls.
            CancelInvoke("InvokeTimeEnd");
        }
    }

    public void Init()
    {
        // Runs only when a special file is both enabled and assigned and its name differs from the
        // one saved in player data. For example, with "A" stored and "B" configured, the queues
        // and completion lists are cleared, the COLLECT counter is zeroed, and "B" is stored, so
        // the next Init with "B" keeps the progress.
        if (IsLoadSpecialMission && SpecialDataFile && PlayerData.Current.TypeMissionSespecial != SpecialDataFile.name)
        {
            PlayerData.Current.TypeMissionSespecial = SpecialDataFile.name;
            PlayerData.Current.WaitingForSpecialClaimMission.Clear();
            PlayerData.Current.CurrentSpecialMissionActive.Clear();
            PlayerData.Current.MissionSpecialComplete.Clear();
            PlayerData.Current.currentItemProcess["COLLECT"] = 0;
            // The expired flag is reset here, but the InvokeTimeEnd call at the end of Init sets
            // it again at once if TimeEnd has already passed.
            PlayerData.Current.IsSpecialMissionExpired = false;
        }



        if (actionFile)
        {
            actionLoad = new List<ActionLoad>();
            actionItems = new List<ActionItems>();
            IsLoadActionItem = true;

            // Each row object is turned back into a string and deserialized separately, so each
            // record is filled from one row's keys.
            JSONObject resultJson = JSONObject.Parse(actionFile.text);

            JSONArray dataArr = resultJson.GetArray("Sheet1");
            for (int i = 0; i < dataArr.Length; i++)
            {
                JSONObject child = dataArr[i].Obj;
                actionLoad.Add(JSONSerialize.Deserialize<ActionLoad>(child.ToString()));
            }

            // A second pass converts each string record into the ActionItems at the same index.
            // The index stays aligned because the two lists were created empty just before.
            for (int i = 0; i < actionLoad.Count; i++)
            {
                actionItems.Add(new ActionItems());

                actionItems[i].IdMission = ParseFromStringToInt(actionLoad[i].idMission);
                // Only the exact string "1" activates; "true", "01" or an empty string all give
                // false.
                actionItems[i].IsActiveGameObject = actionLoad[i].activeGameObject == "1";
                // An empty cell becomes 0 through ParseFromStringToInt.
                actionItems[i].MoveToIdGarden = ParseFromStringToInt(actionLoad[i].cameraMoveToGarden);
                actionItems[i].Target = actionLoad[i].Target;
            }
        }

        // Allocated before the flag check so the list exists even when no special data is loaded.
        specialMissionItems = new List<SpecialMissionItems>();
        if (IsLoadSpecialMission && SpecialDataFile)
        {
            specialMissionLoad = new List<SpecialMissionLoad>();

            JSONObject resultJson = JSONObject.Parse(SpecialDataFile.text);
            JSONArray dataArr = resultJson.GetArray("Sheet1");
            for (int i = 0; i < dataArr.Length; i++)
            {
                JSONObject child = dataArr[i].Obj;
                specialMissionLoad.Add(JSONSerialize.Deserialize<SpecialMissionLoad>(child.ToString()));
            }

            // Loops over dataArr.Length, which matches specialMissionLoad.Count because exactly
            // one record is added per row above.
            for (int i = 0; i < dataArr.Length; i++)
            {
                specialMissionItems.Add(new SpecialMissionItems());
                specialMissionItems[i].id = ParseFromStringToInt(specialMissionLoad[i].id);
                // The parsed mission type decides which extra column is read in the switch below.
                // Types without a case, and unknown text that parses to None, get only the common
                // fields.
                specialMissionItems[i].missionType = ParseStringToMissionsType(specialMissionLoad[i].missionType);
                specialMissionItems[i].TotalProcess = ParseFromStringToInt(specialMissionLoad[i].totalRequire);
                specialMissionItems[i].RewardCoins = ParseFromStringToInt(specialMissionLoad[i].rewardCoins);
                specialMissionItems[i].RewardDiamonds = ParseFromStringToInt(specialMissionLoad[i].rewardDiamonds);
                specialMissionItems[i].RewardFish = ParseFromStringToInt(specialMissionLoad[i].rewardFish);
                specialMissionItems[i].RewardsStars = ParseFromStringToInt(specialMissionLoad[i].rewardStars);
                specialMissionItems[i].idAction = ParseFromStringToInt(specialMissionLoad[i].idAction);
                switch (specialMissionItems[i].missionType)
                {
                    case MissionsType.Collect:
                        {
                            // Collect and UnlockGarden both read the requireCollect column, and
                            // interpret it with different parsers.
                            specialMissionItems[i].collectType = ParseStringToCollectType(specialMissionLoad[i].requireCollect);
       
                        }
                        break;
                    case MissionsType.UnlockGarden:
                        {
                            specialMissionItems[i].gardenType = ParseStringToGardenType(specialMissionLoad[i].requireCollect);
                   
                        }
                        break;
                    case MissionsType.Dress:
                        {
                            // The trimmed clothes string is stored as it is, and the clothesID
                            // list is rebuilt from it. The split only happens when the trimmed
                            // text is longer than two characters. For example, "a,b" becomes two
                            // ids "a" and "b", while "12" leaves the list empty.
                            specialMissionItems[i].IdItems = specialMissionLoad[i].requireClothes.Trim();
                            specialMissionItems[i].clothesID.Clear();
                            if (specialMissionLoad[i].requireClothes.Trim().Length > 2)
                            {
                                string[] loadObj = specialMissionLoad[i].requireClothes.Split(new char[] { ',' });

                                for (int j = 0; j < loadObj.Length; j++)
                                {
                                    // Splitting uses the untrimmed string, and each piece is
                                    // trimmed, so "a , b" gives "a" and "b".
                                    ClothesID clothesID = new ClothesID(loadObj[j].ToString().Trim());
                                    specialMissionItems[i].clothesID.Add(clothesID);
                                }
                            }
                        }
                        break;
                    case MissionsType.TookPhotos:
                        {
                            specialMissionItems[i].tookPhotoType = ParseStringToTookPhotoType(specialMissionLoad[i].tookPhotoType);
                            // Requires the exact, case-sensitive text "SharePhoto"; anything else
                            // means no share is required.
                            specialMissionItems[i].IsRequireSharePhoto = specialMissionLoad[i].requireSharePhoto == "SharePhoto";
                        }
                        break;
                    case MissionsType.Toy:
                        {
                            specialMissionItems[i].toyType = ParseStringToToyType(specialMissionLoad[i].toyType);
                        }
                        break;
                }
                // Called last, after all fields are set; for special items it always writes 0.
                ValidateIconSpecialMission(specialMissionItems[i]);
            }
        }

        if (datasFile)
        {
            missionItems = new List<MissionItems>();
            missionLoad = new List<MissionLoad>();
            JSONObject resultJson = JSONObject.Parse(datasFile.text);
            JSONArray dataArr = resultJson.GetArray("Sheet1");
            JSONObject child;
            MissionLoad loadData;
            // Upper bound on which mission levels are loaded: the player's level plus 2, plus one
            // more below level 5. For example, level 3 gives 5 and then 6, while level 7 gives 9.
            var maxLevel = PlayerData.Current.Level + 2;
            if (PlayerData.Current.Level < 5)
            {
                maxLevel++;
            }
            for (int i = 0; i < dataArr.Length; i++)
            {
                child = dataArr[i].Obj;
                loadData = JSONSerialize.Deserialize<MissionLoad>(child.ToString());

                var level = ParseFromStringToInt(loadData.level);

                // Reading stops at the first row above the bound, so the sheet must be sorted by
                // ascending level. Any lower-level row after that point is never read.
                if (level <= maxLevel)
                {
                    missionLoad.Add(loadData);
                }
                else
                {
                    break;
                }
            }
            // Logs how many rows passed the level window.
            Debug.Log("MISSON LOADED : " + missionLoad.Count);
            for (int i = 0; i < missionLoad.Count; i++)
            {
                missionItems.Add(new MissionItems());
                missionItems[i].id = ParseFromStringToInt(missionLoad[i].id);
                missionItems[i].level = ParseFromStringToInt(missionLoad[i].level);
                missionItems[i].rewardCoins = ParseFromStringToInt(missionLoad[i].rewardCoins);
                missionItems[i].rewardDiamonds = ParseFromStringToInt(missionLoad[i].rewardDiamonds);
                missionItems[i].rewardFish = ParseFromStringToInt(missionLoad[i].rewardFish);
                missionItems[i].rewardsStars = ParseFromStringToInt(missionLoad[i].rewardStars);
                // Parses case-insensitively with trimming, and unknown text becomes None. The
                // mission type selects the switch branch below.
                missionItems[i].misionType = ParseStringToMissionsType(missionLoad[i].missionType);
                missionItems[i].totalProcess = ParseFromStringToInt(missionLoad[i].totalProcess);
                missionItems[i].description = missionLoad[i].description;

                switch (missionItems[i].misionType)
                {
                    case MissionsType.TookPhotos:
                        {
                            missionItems[i].tookPhotoType = ParseStringToTookPhotoType(missionLoad[i].tookPhotoType);
                            // Exact, case-sensitive match on "SharePhoto", the same rule as for
                            // special missions.
                            missionItems[i].requireSharephoto = missionLoad[i].requireSharePhoto == "SharePhoto";
                        }
                        break;
                    case MissionsType.Toy:
                        {
                            missionItems[i].toyType = ParseStringToToyType(missionLoad[i].toyType);
                        }
                        break;

                    case MissionsType.Unbox:
                        {
                            missionItems[i].unboxType = ParseStringToUnboxType(missionLoad[i].unboxType);
                        }
                        break;
                    case MissionsType.UnlockGarden:
                        {
                            missionItems[i].gardenType = ParseStringToGardenType(missionLoad[i].gardenType);
                        }
                        break;
                    case MissionsType.Dress:
                        {
                            missionItems[i].IdItems = missionLoad[i].requireClothes.Trim();
                            missionItems[i].clothesID.Clear();
                            // The same clothes parsing as for special missions: more than two
                            // characters after trimming is needed before the comma split runs.
                            if (missionLoad[i].requireClothes.Trim().Length > 2)
                            {
                                string[] loadObj = missionLoad[i].requireClothes.Split(new char[] { ',' });

                                for (int j = 0; j < loadObj.Length; j++)
                                {
                                    ClothesID clothesID = new ClothesID(loadObj[j].ToString().Trim());
                                    missionItems[i].clothesID.Add(clothesID);
                                }
                            }
                        }
                        break;
                    case MissionsType.Like:
                        {
                            // Exact, case-sensitive match, so "facebook" becomes None.
                            missionItems[i].social = ParseStringToSocialType(missionLoad[i].requireLike);
                        }
                        break;
                    case MissionsType.CollectPiece:
                        {
                            missionItems[i].collectPieceType = ParseStringToCollectPieceType(missionLoad[i].collectPieceID);
                        }
                        break;
                    case MissionsType.CreatePiece:
                        {
                            missionItems[i].createPieceType = ParseStringToCreatePiece(missionLoad[i].createPieceType);
                        }
                        break;
                }
            }

        }
        // The end is seen now, before MisionControl.Init activates a special, and then every second.
        InvokeTimeEnd();
        // The repeating check is scheduled only while the special mission is not yet expired. The
        // first repeat comes after one second and then every second. Calling Init again while it
        // is not expired schedules another repetition alongside the first.
        if (!PlayerData.Current.IsSpecialMissionExpired)
            InvokeRepeating("InvokeTimeEnd", 1f, 1f);
    }

    /// <summary>
    /// Accepts either an index digit or a colour name, case-insensitively. For example, "3" and
    /// "RED" both give Red, and anything else gives None. The input must not be null, because it is
    /// lowercased first.
    /// </summary>
    MissionValue.CollectPieceType ParseStringToCollectPieceType(string value)
    {
        switch (value.ToLower())
        {
            case "0":
            case "blue":
                {
                    return MissionValue.CollectPieceType.Blue;
                }
            case "1":
            case "green":
                {
                    return MissionValue.CollectPieceType.Green;
                }
            case "2":
            case "orange":
                {
                    return MissionValue.CollectPieceType.Orange;
                }
            case "3":
            case "red":
                {
                    return MissionValue.CollectPieceType.Red;
                }
            case "4":
            case "white":
                {
                    return MissionValue.CollectPieceType.White;
                }
            case "5":
            case "yellow":
                {
                    return MissionValue.CollectPieceType.Yellow;
                }


        }
        return MissionValue.CollectPieceType.None;
    }
    
    /// <summary>
    /// Case-insensitive and untrimmed, so " striped" with a leading space gives None.
    /// </summary>
    MissionValue.CreatePieceType ParseStringToCreatePiece(string value)
    {
        switch (value.ToLower())
        {
            case "striped":
                {
                    return MissionValue.CreatePieceType.Striped;
                }
            case "bordered":
                {
                    return MissionValue.CreatePieceType.Bordered;
                }
            case "rainbow":
                {
                    return MissionValue.CreatePieceType.Rainbow;
                }
        }
        return MissionValue.CreatePieceType.None;
    }

    /// <summary>
    /// Case-sensitive with no trimming; only "Facebook" and "Twitter" are recognised.
    /// </summary>
    MissionValue.LikeSocialType ParseStringToSocialType(string value)
    {
        var type = MissionValue.LikeSocialType.None;

        switch (value)
        {
            case "Facebook":
                type = MissionValue.LikeSocialType.Facebook;
                break;
            case "Twitter":
                type = MissionValue.LikeSocialType.Twitter;
                break;
        }

        return type;
    }

    /// <summary>
    /// A null or empty cell becomes 0. Any other text goes to Int32.Parse, so "1.5" throws
    /// FormatException and a value past the Int32 range throws OverflowException; either exception
    /// stops Init partway through.
    /// </summary>
    int ParseFromStringToInt(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return 0;
        }

        return Int32.Parse(value);
    }

    /// <summary>
    /// Exact, case-sensitive match on singular spellings that map to the enum's own names. For
    /// example, "SolidPine" gives SolidPines and "Egg" gives EasterEgg. Unknown text gives None.
    /// </summary>
    MissionValue.CollectType ParseStringToCollectType(string value)
    {
        MissionValue.CollectType type = MissionValue.CollectType.None;

        switch (value)
        {
            case "SolidPine":
                type = MissionValue.CollectType.SolidPines;
                break;
            case "SolidBulb":
                type = MissionValue.CollectType.SolidBulbs;
                break;
            case "SolidBall":
                type = MissionValue.CollectType.SolidBalls;
                break;
            case "SolidBell":
                type = MissionValue.CollectType.SolidBells;
                break;
            case "NormalHeart":
                type = MissionValue.CollectType.NormalHeart;
                break;
            case "SolidBow":
                type = MissionValue.CollectType.SolidBow;
                break;
            case "StripedBulb":
                type = MissionValue.CollectType.StripedBulbs;
                break;
            case "StripedBall":
                type = MissionValue.CollectType.StripedBalls;
                break;
            case "StripedBell":
                type = MissionValue.CollectType.StripedBells;
                break;
            case "StripedPine":
                type = MissionValue.CollectType.StripedPines;
                break;
            case "StripedHeart":
                type = MissionValue.CollectType.StripedHeart;
                break;
            case "StripedBow":
                type = MissionValue.CollectType.StripedBows;
                break;
            case "DotsBulb":
                type = MissionValue.CollectType.DotsBulbs;
                break;
            case "DotsBall":
                type = MissionValue.CollectType.DotsBalls;
                break;
            case "DotsBell":
                type = MissionValue.CollectType.DotsBells;
                break;
            case "BorderedHeart":
                type = MissionValue.CollectType.BorderedHeart;
                break;
            case "DotsBow":
                type = MissionValue.CollectType.DotsBows;
                break;
            case "Leaf":
                type = MissionValue.CollectType.Leaf;
                break;
            case "Egg":
                type = MissionValue.CollectType.EasterEgg;
                break;
            case "Ecards":
                type = MissionValue.CollectType.Ecards;
                break;
            case "DotsPine":
                type = MissionValue.CollectType.DotsPines;
                break;
            case "Weaths":
                type = MissionValue.CollectType.Weaths;
                break;
            case "ColorBomb":
                type = MissionValue.CollectType.ColorBombs;
                break;
            case "CommonBox":
                type = MissionValue.CollectType.CommonBoxes;
                break;
            case "RareBox":
                type = MissionValue.CollectType.RareBoxes;
                break;
            case "LegendaryBox":
                type = MissionValue.CollectType.LegendaryBoxes;
                break;
            case "Star":
                type = MissionValue.CollectType.Stars;
                break;
        }

        return type;
    }

    /// <summary>
    /// Exact, case-sensitive match. "GiantCat" gives GiantCats, while "TalkingCat" and
    /// "TalkingCats" are separate values. Unknown text gives None.
    /// </summary>
    MissionValue.TookPhotoType ParseStringToTookPhotoType(string value)
    {
        MissionValue.TookPhotoType type = MissionValue.TookPhotoType.None;

        switch (value)
        {
            case "SleepingCat":
                type = MissionValue.TookPhotoType.SleepingCat;
                break;
            case "EattingCat":
                type = MissionValue.TookPhotoType.EattingCat;
                break;
            case "hungryCat":
                type = MissionValue.TookPhotoType.hungryCat;
                break;
            case "TalkingCat":
                type = MissionValue.TookPhotoType.TalkingCat;
                break;
            case "ChasingCat":
                type = MissionValue.TookPhotoType.ChasingCat;
                break;
            case "TalkingCats":
                type = MissionValue.TookPhotoType.TalkingCats;
                break;
            case "GiantCat":
                type = MissionValue.TookPhotoType.GiantCats;
                break;
            case "XmassTree":
                type = MissionValue.TookPhotoType.XmassTree;
                break;
            default: break;
        }

        return type;
    }

    /// <summary>
    /// The value is lowercased and trimmed before matching, so " Tap Cat " gives TapCat, and "Dress
    /// your cat" gives Dress. Unknown text gives None, which leaves the item with only its common
    /// fields.
    /// </summary>
    MissionsType ParseStringToMissionsType(string value)
    {
        MissionsType type = MissionsType.None;

        switch (value.ToLower().Trim())
        {
            case "tap cat":
                {
                    type = MissionsType.TapCat;
                }
                break;
            case "fishing":
                {
                    type = MissionsType.Fishing;
                }
                break;
            case "unbox":
                {
                    type = MissionsType.Unbox;
                }
                break;
            case "feed cats":
                {
                    type = MissionsType.FeedCats;
                }
                break;
            case "toy":
                {
                    type = MissionsType.Toy;
                }
                break;
            case "earn coins":
                {
                    type = MissionsType.EarnCoins;
                }
                break;
            case "dress your cat":
                {
                    type = MissionsType.Dress;
                }
                break;
            case "took photo":
                {
                    type = MissionsType.TookPhotos;
                }
                break;
            case "unlock garden":
                {
                    type = MissionsType.UnlockGarden;
                }
                break;
            case "level up":
                {
                    type = MissionsType.LevelUp;
                }
                break;
            case "collect":
                {
                    type = MissionsType.Collect;
                }
                break;
            case "like":
                {
                    type = MissionsType.Like;
                }
                break;
            case "collect piece":
                {
                    type = MissionsType.CollectPiece;
                }
                break;
            case "create piece":
                {
                    type = MissionsType.CreatePiece;
                }
                break;
            case "earn stars":
                {
                    type = MissionsType.EarnStars;
                }
                break;
        }

        return type;
    }

    /// <summary>
    /// Lowercased and trimmed, with several aliases per toy. For example, "DogPotion" and "bone"
    /// both give Bone, and "SpringCupcake" gives Cupcake. Unknown text gives None.
    /// </summary>
    MissionValue.ToyType ParseStringToToyType(string value)
    {
        MissionValue.ToyType type = MissionValue.ToyType.None;

        switch (value.ToLower().Trim())
        {
            case "dogpotion":
            case "bone":
                {
                    type = MissionValue.ToyType.Bone;
                }
                break;
            case "robotmouse":
            case "mouse":
                {
                    type = MissionValue.ToyType.Mouse;
                }
                break;
            case "chilli":
            case "chili":
                {
                    type = MissionValue.ToyType.Chili;
                }
                break;
            case "giantbiscuit":
            case "giantdonut":
                {
                    type = MissionValue.ToyType.GiantDonut;
                }
                break;
            case "carrot":
                {
                    type = MissionValue.ToyType.Carrot;
                }
                break;
            case "cupcake":
            case "springcupcake":
                {
                    type = MissionValue.ToyType.Cupcake;
                }
                break;
            case "lovepotion":
            case "chocolate":
                {
                    type = MissionValue.ToyType.Chocolate;
                }
                break;
            case "musicbox":
                {
                    type = MissionValue.ToyType.MusicBox;
                }
                break;
            case "firework":
                {
                    type = MissionValue.ToyType.Firework;
                }
                break;
            case "ball":
            case "beachball":
                {
                    type = MissionValue.ToyType.Ball;
                }
                break;
            case "candy":
                {
                    type = MissionValue.ToyType.Candy;
                }
                break;
        }

        return type;
    }

    /// <summary>
    /// Maps a toy type to a separate set of id strings, and None or an unlisted type gives an empty
    /// string. These ids are not always text that ParseStringToToyType accepts back: Ball gives
    /// "BeachBall", which it reads, but Mouse gives "MachineMouse", which it does not. So the two
    /// mappings should not be treated as a round trip.
    /// </summary>
    public static string ParseToyTypeToToyID(MissionValue.ToyType type)
    {
        switch (type)
        {
            case MissionValue.ToyType.Ball:
                return "BeachBall";
            case MissionValue.ToyType.Bone:
                return "DogPotion";
            case MissionValue.ToyType.Carrot:
                return "Carrot";
            case MissionValue.ToyType.Chili:
                return "chili";
            case MissionValue.ToyType.GiantDonut:
                return "BigPotion";
            case MissionValue.ToyType.Mouse:
                return "MachineMouse";
            case MissionValue.ToyType.Candy:
                return "Candy";
            case MissionValue.ToyType.Chocolate:
                return "ExoticPotion";
            case MissionValue.ToyType.Cupcake:
                return "SpringPotion";
            case MissionValue.ToyType.MusicBox:
                return "musicBox";
            case MissionValue.ToyType.Firework:
                return "Firework";
        }

        return string.Empty;
    }

    /// <summary>
    /// Lowercased and trimmed. Multi-word gardens need a single inner space, so "Sky Land" matches
    /// but "SkyLand" gives None.
    /// </summary>
    MissionValue.GardenType ParseStringToGardenType(string value)
    {
        MissionValue.GardenType type = MissionValue.GardenType.None;

        switch (value.ToLower().Trim())
        {
            case "galaxy":
                {
                    type = MissionValue.GardenType.GalaxyGarden;
                }
                break;
            case "red":
                {
                    type = MissionValue.GardenType.RedLeveasGarden;
                }
                break;
            case "frozen":
                {
                    type = MissionValue.GardenType.FrozenBamBooGarden;
                }
                break;
            case "candy":
                {
                    type = MissionValue.GardenType.CandyGarden;
                }
                break;
            case "sky land":
                {
                    type = MissionValue.GardenType.SkyLand;
                }
                break;
            case "space station":
                {
                    type = MissionValue.GardenType.SpaceStation;
                }
                break;
            case "crystal":
                {
                    type = MissionValue.GardenType.Crystal;
                }
                break;
            case "wonder land":
                {
                    type = MissionValue.GardenType.WonderLand;
                }
                break;
            case "chess playground":
                {
                    type = MissionValue.GardenType.ChessPlayground;
                }
                break;
            case "rose castle":
                {
                    type = MissionValue.GardenType.RoseCastle;
                }
                break;
        }

        return type;
    }

    /// <summary>
    /// Lowercased and trimmed, with aliases such as "time" and "times", or "rare" and "rarebox".
    /// Unknown text gives None.
    /// </summary>
    MissionValue.UnboxType ParseStringToUnboxType(string value)
    {
        MissionValue.UnboxType type = MissionValue.UnboxType.None;

        switch (value.ToLower().Trim())
        {
            case "times":
            case "time":
                {
                    type = MissionValue.UnboxType.Time;
                }
                break;
            case "hat":
                {
                    type = MissionValue.UnboxType.Hat;
                }
                break;
            case "neck":
                {
                    type = MissionValue.UnboxType.Neck;
                }
                break;
            case "face":
                {
                    type = MissionValue.UnboxType.Face;
                }
                break;
            case "wing":
                {
                    type = MissionValue.UnboxType.Wing;
                }
                break;
            case "common":
            case "commonbox":
                {
                    type = MissionValue.UnboxType.CommonBox;
                }
                break;
            case "rare":
            case "rarebox":
                {
                    type = MissionValue.UnboxType.RareBox;
                }
                break;
            case "legendary":
            case "lengendarybox":
                {
                    type = MissionValue.UnboxType.LegenDary;
                }
                break;
        }

        return type;
    }

    /// <summary>
    /// Returns a new list, so adding to or removing from it leaves missionItems unchanged. Its
    /// elements are the same MissionItems objects, though, so edits to an item are visible here
    /// too. Requires Init to have loaded datasFile first.
    /// </summary>
    public List<MissionItems> InitMission()
    {
        return new List<MissionItems>(missionItems);
    }

    /// <summary>
    /// A new list over the same SpecialMissionItems objects. After any Init it is at least empty,
    /// never null.
    /// </summary>
    public List<SpecialMissionItems> InitSpecialMission()
    {
        return new List<SpecialMissionItems>(specialMissionItems);
    }



    /// <summary>
    /// Binary search over items, which must be sorted by ascending level. A hit returns some index
    /// holding KeyLevel, not necessarily the first. A miss returns the last index probed, so
    /// callers must check its level. For example, levels [1,3] with key 2 probe index 0 and then 1,
    /// and return 1. An empty array returns -1.
    /// </summary>
    int indexBinarySearch(int KeyLevel, MissionItems[] items)
    {
        int left = 0;
        int right = items.Length - 1;
        int mid = -1;
        while (left <= right)
        {
            mid = (left + right) / 2;
            if (items[mid].level == KeyLevel)
            {
                return mid;
            }
            else
            {
                if (KeyLevel < items[mid].level)
                {

                    right = mid - 1;
                }
                else
                {
                    left = mid + 1;
                }
            }
        }
        return mid;
    }

    /// <summary>
    /// Collects every item with the given level around the index found by the binary search. The
    /// search and left scan start at indexLevel, and the right scan starts just after it. For
    /// example, levels [1,2,2,2,3] with Level 2: the search hits index 2, the left scan adds 2 and
    /// 1 and stops at 0, and the right scan adds 3 and stops at 4. The result order is indexes
    /// [2,1,3].
    /// </summary>
    List<MissionItems> GetMissions(int Level, MissionItems[] items)
    {

        int indexLevel = indexBinarySearch(Level, items);
        List<MissionItems> mList = new List<MissionItems>();
        // After a miss, the returned index holds a different level, so this loop stops at once,
        // and the right scan finds no match either, giving an empty list. With an empty array, the
        // start index is -1 and neither loop runs.
        for (int i = indexLevel; i > -1; i--)
        {
            if (items[i].level == Level)
            {
                mList.Add(items[i]);
            }
            else
            {
                break;
            }
        }

        for (int i = indexLevel + 1; i < items.Length; i++)
        {
            if (items[i].level == Level)
            {
                mList.Add(items[i]);
            }
            else
            {
                break;
            }
        }

        return mList;
    }

}
