using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// The player's saved state. Kept as JSON in Application.persistentDataPath and read back at the
/// next start; a first start takes the new-player values of datasA/newplayer.
/// </summary>
[Serializable]
public class PlayerData
{
    private const string FILE_NAME = "PlayerData.json";

    public static PlayerData Current;

    #region progress and currencies
    public int Level;                   // player level, 1 to GameConsts.MAX_LEVEL
    public int exp;                     // exp inside the current level
    public int coin;
    public int diamond;
    public int fish;
    public int battery;
    public int capacity;
    public float buff;                  // match-three score multiplier
    public int upgradePoint;            // added to every match-three score
    public int powerupbreak;
    public int powerupclear;
    public int powerupdestroy;
    public bool HavePurchasedUnlimitStorage;
    public int numOfUpgradeStorage;
    #endregion

    #region inventory
    public List<MeowProperties> cats = new List<MeowProperties>();
    public Dictionary<string, Dictionary<string, int>> cloths = ClothTypes();
    public List<string[]> clothsList = new List<string[]>();    // [type, id] in panel order
    public Dictionary<string, int> effects = new Dictionary<string, int>();
    public List<string> effectsList = new List<string>();
    public Dictionary<string, Dictionary<string, int>> listClothNotice = ClothTypes();
    public Dictionary<string, int> listEffectNotice = new Dictionary<string, int>();
    public List<string> listShopItemChecked = new List<string>();
    public List<int> rewardAcquired;
    #endregion

    #region gardens
    public int GardenTypeId;            // WorldType of the garden scene shown
    public List<GardenInfo> gardens = new List<GardenInfo>();
    public List<int> GardernUnlock = new List<int>();           // bought worlds (WorldType)
    public List<FishBowlProp> fishBowls = new List<FishBowlProp>();
    public List<FishBowlProp> fishBowlsSkyGarden = new List<FishBowlProp>();
    public List<FishBowlProp> fishBowlsWonderLand = new List<FishBowlProp>();
    public BusProperties[] buspro;
    public int timerefreshbus;
    public int timerefreshbattery;
    #endregion

    #region match three
    public int currentmapfeed;
    public int currentmapgift;
    public int currentmaplocket;
    public int currentmapbaking;
    public int timesLoadMatchThreeGame;
    public int TotalWins;
    public int TotalLoss;
    public int TotalHalfWins;
    public int numOfFishCollected;
    #endregion

    #region missions
    public Dictionary<string, int> currentItemProcess = new Dictionary<string, int>
    {
        {GameConsts.DEFAULT_UNBOX, 0},
        {GameConsts.DEFAULT_EARNCOINS, 0},
        {GameConsts.DEFAULT_TAPCAT, 0},
        {GameConsts.DEFAULT_FEEDCATS, 0},
        {GameConsts.DEFAULT_FISHING, 0},
        {GameConsts.DEFAULT_TOY, 0},
        {GameConsts.DEFAULT_COLLECT, 0},
        {GameConsts.DEFAULT_SPECIAL_TOY, 0},
        {GameConsts.DEFAULT_COLLECT_PIECE, 0},
        {GameConsts.DEFAULT_CREATE_PIECE, 0},
        {GameConsts.DEFAULT_EARN_STARS, 0}
    };
    public List<int> CurrentMissionActive = new List<int>();
    public List<int> waitingForClaimMission = new List<int>();
    public List<int> missionComplete = new List<int>();
    public List<int> CurrentSpecialMissionActive = new List<int>();
    public List<int> WaitingForSpecialClaimMission = new List<int>();
    public List<int> MissionSpecialComplete = new List<int>();
    public List<int> actionCompleted = new List<int>();
    public string IdList = string.Empty;
    public string IdListSpecial = string.Empty;
    public string TypeMissionSespecial = string.Empty;
    public bool IsSpecialMissionExpired;
    #endregion

    #region daily reward, tutorial and counters
    public int DailyRewardWeek;
    public int DailyRewardDay;
    public int DailyRewardTime;
    public int DailyRewardTimeToPush;
    public bool HaveShowFirstTimesSimulationTutorial;
    public int FirstTimesTutorialPhaseNumber;        // GameModel.FirstTimesTutorialPhaseNumber
    public bool HaveSelectLanguage;
    public int sessionCounter;
    public int totalcats;
    public int numofnewitemunlocked;
    public int numOfTimesToFeed;
    public int numOfTimesToTakePhoto;
    public int numOfUnboxedGift;
    public int numofscreenshot;
    public int numofshare;
    public int levelReachInWeek;
    public int newCatInWeek;
    public string newLandInWeek = string.Empty;
    public int puzzleSolvedInWeek;
    #endregion

    // Written as public fields only; read with the default contract, which also takes data
    // written with default settings (as the transfer upload serializes it).
    private static readonly JsonSerializerSettings WriteSettings = new JsonSerializerSettings
    {
        ContractResolver = new FieldsResolver()
    };
    private static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings
    {
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
    }

    public static void Save()
    {
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(Current, WriteSettings));
    }

    /// <summary>
    /// Loads the player: data transferred from another device (GameConsts.TRANSFER_DATA in
    /// persistentDataPath) first replaces the save, then the save is read, or a new player made.
    /// </summary>
    public static void LoadTransterData()
    {
        string transfer = Path.Combine(Application.persistentDataPath, GameConsts.TRANSFER_DATA);
        if (File.Exists(transfer))
        {
            File.Copy(transfer, SavePath, true);
            File.Delete(transfer);
        }

        if (File.Exists(SavePath))
        {
            Current = JsonConvert.DeserializeObject<PlayerData>(File.ReadAllText(SavePath), ReadSettings);
        }
        else
        {
            Current = NewPlayer();
        }
    }

    private static PlayerData NewPlayer()
    {
        if (GameModel.Instance.gardenConfigs == null)
        {
            GameModel.Instance.load();
        }

        PlayerData data = new PlayerData();
        foreach (KeyValuePair<string, string> pair in new GameUtils().LoadCSV(GameModel.Instance.DataPathA + "newplayer"))
        {
            // "cloth Type.Id": a cloth in the new player's panel, the one the first-run tutorial dresses a cat with.
            if (pair.Key == "cloth")
            {
                string[] cloth = pair.Value.Trim().Split('.');
                data.cloths[cloth[0]][cloth[1]] = 1;
                data.clothsList.Add(cloth);
                continue;
            }
            FieldInfo field = typeof(PlayerData).GetField(pair.Key);
            field.SetValue(data, Convert.ChangeType(pair.Value.Trim(), field.FieldType, CultureInfo.InvariantCulture));
        }

        // Every garden is listed; only the first one is open at the start.
        string[] gardenIds = GameModel.Instance.gardenConfigs;
        for (int i = 0; i < gardenIds.Length; i++)
        {
            data.gardens.Add(new GardenInfo(i, gardenIds[i], new string[0], i == 0, new Dictionary<int, MeowProperties>()));
        }

        data.DailyRewardTime = GameUtils.getCurrentTimeSecondLocalTime();
        data.DailyRewardTimeToPush = data.DailyRewardTime;
        data.timerefreshbattery = GameUtils.getCurrentTimeSecond();

        Current = data;
        GameModel.Instance.refreshFullMode();
        return data;
    }

    private static Dictionary<string, Dictionary<string, int>> ClothTypes()
    {
        return Enum.GetNames(typeof(ShopType)).ToDictionary(type => type, type => new Dictionary<string, int>());
    }

    /// <summary>
    /// Saves the public fields only, so computed properties (MeowProperties.MaxStomach...) are
    /// neither written nor evaluated.
    /// </summary>
    private class FieldsResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
        }
    }
}
