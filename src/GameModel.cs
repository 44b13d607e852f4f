using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MiniJSON;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's configuration: the tables read from the data files under Resources/datasA (datasB
/// holds the A/B test variants), the screen size, and the match-three level set up to be played.
/// </summary>
public class GameModel
{
    private static GameModel _instance;

    public static GameModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameModel();
            }
            return _instance;
        }
    }

    // Map packs in map.json, by mode id (GameConsts.DEFAULT_MODE_*_TYPE_ID).
    private static readonly string[] MODE_PACKS = { "feed", "gift", "locket", "baking" };
    private const string MAP_PLAY_KEY = "MAP_PLAY";

    public string DataPathA = "datasA/";
    public string DataPathB = "datasB/";

    #region screen
    public float CameraWidth;
    public float CameraHeight;
    public float GlobalScale = 1f;
    #endregion

    #region level being played
    public int currentMode;
    public string mapId;
    public List<object> mapTile;
    public int GAME_TURN;
    public int[] candyTypeList;
    public int NUM_OF_FISH_SPAWN;
    public float FISH_SPAWN_PERCENT;
    public List<int> GIFT_COL;
    public List<int> GIFT_LIST;                                 // gift type (1..3) per GIFT_COL entry
    public List<object> LOCKET_LIST;                            // {Type, Col, Row, HP} per locked box
    public BakingModel bakingModel;
    public CookieCollect cookie;
    public List<Vector2> ExpList;
    public bool IsPlayedMatch3;
    /// <summary>
    /// The first-run tutorial's step, kept with the player's data so that it survives a restart.
    /// </summary>
    public int FirstTimesTutorialPhaseNumber
    {
        get { return PlayerData.Current.FirstTimesTutorialPhaseNumber; }
        set { PlayerData.Current.FirstTimesTutorialPhaseNumber = value; }
    }
    /// <summary>
    /// The maps of each mode for the player's level, indexed by mode id, in the order of map.json
    /// (the buses take them in turn by PlayerData.currentmap*, so the order must not change between runs).
    /// </summary>
    public List<object>[] userPack;
    #endregion

    #region config (config file, field name = key)
    public float TIME_SHOW_HINT;
    public int TIME_REFRESH_MODE;
    public int NUM_OF_BUS;
    public int PURCHASE_MORE_BATTERY_DIAMOND_COST;
    public int PURCHASE_MORE_FOOD_DIAMOND_COST;
    public int PURCHASE_MORE_MISSION_DIAMOND_COST;
    public int PURCHASE_UNLIMITED_STORAGE_DIAMOND_COST;
    public int BASIC_POINT;
    public int LINE_POINT;
    public int SQUARE_POINT;
    public int SPHERE_POINT;
    public int COMBOSPECIAL_POINT;
    public int CHAIN_REWARD_POINT;
    public int LINE_ACTIVATE;
    public int SQUARE_ACTIVATE;
    public int SPHERE_ACTIVATE;
    public float BOARD_TILE_WIDTH;
    public float BOARD_TILE_HEIGHT;
    public string[] candynamelist;
    public Color[] scoreColorList;
    public string[] rewardanimlist;
    public string[] catAnimName;
    public string[] catSkinName;
    public string[] CatRunAnim;
    public string[] powerupName;
    public string[] flowerNames;
    public string[] sampleCatName;
    public string[] gardenConfigs;
    public string[] Toys;
    public int[] diamondIAPList;
    public int[] diamondCostByLevel;
    #endregion

    #region tile types (tiletype file, field name = key)
    public int TILE_TYPE_EMPTY;
    public int TILE_TYPE_NORMAL;
    public int TILE_TYPE_NORMAL_WITHOUT_CANDY;
    public int TILE_TYPE_SPECIAL_LINE;
    public int TILE_TYPE_SPECIAL_LINE_VER;
    public int TILE_TYPE_SPECIAL_LINE_HOR;
    public int TILE_TYPE_SPECIAL_SQUARE;
    public int TILE_TYPE_SPECIAL_SPHERE;
    public int TILE_TYPE_FEED;
    public int TILE_TYPE_FEED_IN_TRAP;
    public int TILE_TYPE_LADYBUG_LVL1;
    public int TILE_TYPE_LADYBUG_LVL2;
    public int TILE_TYPE_LADYBUG_LVL3;
    public int TILE_TYPE_LADYBUG_LVL4;
    public int TILE_TYPE_LADYBUG_LVL5;
    public int TILE_TYPE_CANDY_IN_TRAP;
    public int TILE_TYPE_SPECIAL_SQUARE_IN_TRAP;
    public int TILE_TYPE_SPECIAL_LINE_IN_TRAP;
    public int TILE_TYPE_SPECIAL_LINE_VER_IN_TRAP;
    public int TILE_TYPE_SPECIAL_LINE_HOR_IN_TRAP;
    public int TILE_TYPE_SPECIAL_SPHERE_IN_TRAP;
    public int TILE_TYPE_ROCK_LV1;
    public int TILE_TYPE_ROCK_LV2;
    public int TILE_TYPE_ROCK_LV3;
    public int TILE_TYPE_METAL;
    public int TILE_TYPE_BAKING_CUPCAKE_LV1;
    public int TILE_TYPE_BAKING_CUPCAKE_LV2;
    public int TILE_TYPE_BAKING_CUPCAKE_LV3;
    public int TILE_TYPE_BAKING_CUPCAKE_LV4;
    public int TILE_TYPE_BAKING_CUPCAKE_LV5;
    public int TILE_TYPE_BAKING_CUPCAKE_LV6;
    public int TILE_TYPE_BAKING_JAMJAR;
    public int TILE_TYPE_BAKING_COOKIE_LV1;
    public int TILE_TYPE_BAKING_COOKIE_LV2;
    public int TILE_TYPE_NORMAL_CANDY_TYPE1;
    public int TILE_TYPE_NORMAL_CANDY_TYPE2;
    public int TILE_TYPE_NORMAL_CANDY_TYPE3;
    public int TILE_TYPE_NORMAL_CANDY_TYPE4;
    public int TILE_TYPE_NORMAL_CANDY_TYPE5;
    #endregion

    #region tables
    public int[] levelConfig;                                   // exp needed to leave level (index level - 1)
    public List<int[]> coinIAPList;                             // [diamond cost, coins at level 1..15]
    public List<int[]> coinRewardConfig;                        // [level, common, rare, legendary]
    public List<int[]> fishRewardConfig;                        // [level, common, rare, legendary]
    public Dictionary<int, Dictionary<string, int>> consumeRateSystem;
    public Dictionary<string, string> catRate;                  // skin -> COMMON / RARE / LEGENDARY
    public string[] allCats;
    public string[] normalCats;
    public string[] rareCats;
    public string[] legendaryCats;
    public List<List<int>> catGiftRate;                         // per box: [normal %, rare %]
    public Dictionary<int, float[]> giftRewardPercents;         // gift id 7..9 -> % per UnboxRewardGiftType
    public Dictionary<int, int[]> giftRewardNumbers;            // gift id 7..9 -> count per UnboxRewardGiftType
    public List<string> analyticClothesID;
    public List<PowerupShopProp> powerUpShopConfig;
    private List<ShopItemProperty> shopItems;
    private List<ShopItemProperty> featuredItems;
    private List<int[]> scoreTable;                             // [level, score1, exp1, score2, exp2, score3, exp3]
    private Dictionary<string, object> maps;
    private List<MapPlay> mapPlays;
    #endregion

    #region load
    public void load()
    {
        GameUtils utils = new GameUtils();
        LoadFields(utils.LoadCSV(DataPathA + "config"));
        LoadFields(utils.LoadCSV(DataPathA + "tiletype"));

        levelConfig = utils.LoadCSVAsList(DataPathA + "level").Select(row => row[1]).ToArray();
        scoreTable = utils.LoadCSVAsList(DataPathA + "score");
        coinIAPList = utils.LoadCSVAsList(DataPathA + "coiniap");
        coinRewardConfig = utils.LoadCSVAsList(DataPathA + "coinreward");
        fishRewardConfig = utils.LoadCSVAsList(DataPathA + "fishreward");

        consumeRateSystem = new Dictionary<int, Dictionary<string, int>>();
        foreach (int[] row in utils.LoadCSVAsList(DataPathA + "consumerate"))
        {
            consumeRateSystem[row[0]] = new Dictionary<string, int>
            {
                {"STOMACH", row[1]},
                {"CONSUME_RATE", row[2]},
                {"EXP_TO_LEVEL_UP", row[3]}
            };
        }

        catRate = utils.LoadCSV(DataPathA + "cats");
        allCats = catRate.Keys.ToArray();
        normalCats = CatsOfRate("COMMON");
        rareCats = CatsOfRate("RARE");
        legendaryCats = CatsOfRate("LEGENDARY");

        loadCatGiftRate(DataPathA);
        LoadRewardGift(DataPathA);
        LoadShopItemConfig(DataPathA);
        LoadFeaturedShopConfig(DataPathA, false);
        powerUpShopConfig = JsonConvert.DeserializeObject<List<PowerupShopProp>>(ReadText(DataPathA + "powerupshop"));

        maps = Json.Deserialize(ReadText(DataPathA + "map")) as Dictionary<string, object>;
        string played = PlayerPrefs.GetString(MAP_PLAY_KEY, string.Empty);
        mapPlays = played == string.Empty ? new List<MapPlay>() : JsonConvert.DeserializeObject<List<MapPlay>>(played);
    }

    public void loadCatGiftRate(string path)
    {
        catGiftRate = new GameUtils().LoadCSVAsList(path + "catgiftrate").Select(row => row.ToList()).ToList();
    }

    public void LoadRewardGift(string path)
    {
        GameUtils utils = new GameUtils();
        giftRewardPercents = new Dictionary<int, float[]>();
        foreach (int[] row in utils.LoadCSVAsList(path + "rewardgiftrate"))
        {
            giftRewardPercents[row[0]] = row.Skip(1).Select(value => (float)value).ToArray();
        }
        giftRewardNumbers = new Dictionary<int, int[]>();
        foreach (int[] row in utils.LoadCSVAsList(path + "rewardgiftnum"))
        {
            giftRewardNumbers[row[0]] = row.Skip(1).ToArray();
        }
    }

    public void LoadShopItemConfig(string path)
    {
        shopItems = JsonConvert.DeserializeObject<List<ShopItemProperty>>(ReadText(path + "shopitem"));
        UpdateAnalyticClothesID();
    }

    /// <summary>
    /// With isRefresh the featured shop is marked as changed, so it is shown anew.
    /// </summary>
    public void LoadFeaturedShopConfig(string path, bool isRefresh)
    {
        featuredItems = JsonConvert.DeserializeObject<List<ShopItemProperty>>(ReadText(path + "featuredshop"));
        UpdateAnalyticClothesID();
        if (isRefresh)
        {
            PlayerPrefs.SetInt(GameConsts.DEFAULT_SHOP_HAS_REFRESH_FEATURED, 1);
            PlayerPrefs.Save();
        }
    }

    private static string ReadText(string resourcepath)
    {
        return (Resources.Load(resourcepath) as TextAsset).text;
    }

    /// <summary>
    /// Each key names a field of this class; the value is parsed by the field's type (lists are
    /// comma separated, colours in hex).
    /// </summary>
    private void LoadFields(Dictionary<string, string> data)
    {
        foreach (KeyValuePair<string, string> pair in data)
        {
            FieldInfo field = typeof(GameModel).GetField(pair.Key);
            string value = pair.Value.Trim();
            if (field.FieldType == typeof(int))
            {
                field.SetValue(this, int.Parse(value));
            }
            else if (field.FieldType == typeof(float))
            {
                field.SetValue(this, float.Parse(value, CultureInfo.InvariantCulture));
            }
            else if (field.FieldType == typeof(string[]))
            {
                field.SetValue(this, value.Split(','));
            }
            else if (field.FieldType == typeof(int[]))
            {
                field.SetValue(this, value.Split(',').Select(int.Parse).ToArray());
            }
            else if (field.FieldType == typeof(Color[]))
            {
                field.SetValue(this, value.Split(',').Select(GameUtils.HexToColor).ToArray());
            }
        }
    }

    private string[] CatsOfRate(string rate)
    {
        return catRate.Where(pair => pair.Value == rate).Select(pair => pair.Key).ToArray();
    }

    /// <summary>
    /// Analytics ids: "Shop" + type + "." + id for cloths, "ShopFeatured." + id for toys.
    /// </summary>
    private void UpdateAnalyticClothesID()
    {
        analyticClothesID = new List<string>();
        if (shopItems != null)
        {
            analyticClothesID.AddRange(shopItems.Select(item => "Shop" + item.Type + "." + item.Id));
        }
        if (featuredItems != null)
        {
            analyticClothesID.AddRange(featuredItems.Where(item => item.FeaturedType == FeaturedType.Toy).Select(item => "ShopFeatured." + item.Id));
        }
    }
    #endregion

    #region shop
    public ShopItemProperty getShopItemWithId(string id, string type)
    {
        return shopItems.Find(item => item.Id == id && item.Type.ToString() == type);
    }

    public ItemInShopconfig[] GetFaceItemConfig()
    {
        return ItemConfigOf(ShopItemType.Face);
    }

    public ItemInShopconfig[] GetHeadItemConfig()
    {
        return ItemConfigOf(ShopItemType.Head);
    }

    public ItemInShopconfig[] GetNeckItemConfig()
    {
        return ItemConfigOf(ShopItemType.Neck);
    }

    public ItemInShopconfig[] GetWingItemConfig()
    {
        return ItemConfigOf(ShopItemType.Wings);
    }

    private ItemInShopconfig[] ItemConfigOf(ShopItemType type)
    {
        return shopItems.Where(item => item.Type == type).Select(item => new ItemInShopconfig(item)).ToArray();
    }

    public ShopItemProperty[] NormalCloths()
    {
        return shopItems.Where(item => item.Rare == (int)ShopItemRare.common).ToArray();
    }

    public ShopItemProperty[] RareCloths()
    {
        return shopItems.Where(item => item.Rare == (int)ShopItemRare.rare).ToArray();
    }

    public ShopItemProperty[] LengenDaryCloth()
    {
        return shopItems.Where(item => item.Rare == (int)ShopItemRare.legendary).ToArray();
    }

    public ItemInShopconfig[] GetFeaturedShopConfig()
    {
        return featuredItems.Select(item => new ItemInShopconfig(item)).ToArray();
    }

    public ShopItemProperty GetItemFeatureShop(string id)
    {
        return featuredItems.Find(item => item.Id == id);
    }

    public List<ShopItemProperty> GetItemsFeatureShop(string id, ShopItemRare rare)
    {
        return featuredItems.FindAll(item => item.Id == id && item.Rare == (int)rare);
    }

    /// <summary>
    /// Cloths and featured items that unlock exactly at this level.
    /// </summary>
    public int GetNumOfItemUnlockAtLevel(int level)
    {
        return shopItems.Count(item => item.UnlockLevel == level) + featuredItems.Count(item => item.UnlockLevel == level);
    }
    #endregion

    #region match three
    /// <summary>
    /// Picks the maps of each mode made for this player level (or, past the last one, the highest
    /// level below it), in file order, and the score milestones of the level.
    /// </summary>
    public void loadUserPack(int level)
    {
        userPack = new List<object>[MODE_PACKS.Length];
        for (int mode = 0; mode < MODE_PACKS.Length; mode++)
        {
            List<Dictionary<string, object>> pack = (maps[MODE_PACKS[mode]] as List<object>).Cast<Dictionary<string, object>>().ToList();
            int packLevel = pack.Select(map => Convert.ToInt32(map["lvl"])).Where(lvl => lvl <= level).DefaultIfEmpty(0).Max();
            userPack[mode] = pack.Where(map => Convert.ToInt32(map["lvl"]) == packLevel).Cast<object>().ToList();
        }

        int[] score = scoreTable.LastOrDefault(row => row[0] <= level) ?? scoreTable[0];
        ExpList = new List<Vector2>();
        for (int i = 1; i + 1 < score.Length; i += 2)
        {
            ExpList.Add(new Vector2(score[i], score[i + 1]));
        }
    }

    /// <summary>
    /// The map of a new player's first match (the "tutorial" entry of datasA/map), played in gift mode.
    /// </summary>
    public Dictionary<string, object> TutorialMap
    {
        get { return maps["tutorial"] as Dictionary<string, object>; }
    }

    /// <summary>
    /// The number of level maps of all modes (the tutorial's not counted).
    /// </summary>
    public int MapCount
    {
        get { return MODE_PACKS.Sum(pack => (maps[pack] as List<object>).Count); }
    }

    /// <summary>
    /// Makes the given level map (the form of datasA/map and the editor) the one the game scene
    /// plays, in the given mode.
    /// </summary>
    public void setUpMode(int mode, Dictionary<string, object> map)
    {
        currentMode = mode;
        mapId = map["ID"].ToString();
        mapTile = map["tiles"] as List<object>;

        Dictionary<string, object> common = map["Common"] as Dictionary<string, object>;
        GAME_TURN = Convert.ToInt32(common["GameTurn"]);
        candyTypeList = Enumerable.Range(0, Convert.ToInt32(common["NumOfCandyTypes"])).ToArray();

        object value;
        NUM_OF_FISH_SPAWN = map.TryGetValue("NumOfFish", out value) ? Convert.ToInt32(value) : 0;
        FISH_SPAWN_PERCENT = map.TryGetValue("FishSpawnPercent", out value) ? Convert.ToSingle(value) : 0f;
        GIFT_COL = map.TryGetValue("GiftCol", out value) ? (value as List<object>).Select(col => Convert.ToInt32(col)).ToList() : null;
        GIFT_LIST = map.TryGetValue("GiftList", out value) ? (value as List<object>).Select(type => Convert.ToInt32(type)).ToList() : null;
        LOCKET_LIST = map.TryGetValue("LocketList", out value) ? value as List<object> : null;
        bakingModel = mode == GameConsts.DEFAULT_MODE_BAKING_TYPE_ID ? new BakingModel(map) : null;
        cookie = bakingModel != null ? bakingModel.Cookie : null;

        PlayerData.Current.timesLoadMatchThreeGame++;
    }

    /// <summary>
    /// Counts one more play of the map, kept across runs.
    /// </summary>
    public void InsertMapPlay(string id)
    {
        MapPlay play = mapPlays.Find(item => item.mID == id);
        if (play == null)
        {
            mapPlays.Add(new MapPlay(id, 1));
        }
        else
        {
            play.mCount++;
        }
        PlayerPrefs.SetString(MAP_PLAY_KEY, JsonConvert.SerializeObject(mapPlays));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Fills every bus with a mode to play and starts the refresh countdown.
    /// </summary>
    public void refreshFullMode()
    {
        PlayerData.Current.buspro = new BusProperties[NUM_OF_BUS];
        for (int i = 0; i < NUM_OF_BUS; i++)
        {
            PlayerData.Current.buspro[i] = new BusProperties(GameConsts.randomMode());
        }
        PlayerData.Current.timerefreshbus = GameUtils.getCurrentTimeSecond() + TIME_REFRESH_MODE;
    }
    #endregion

    public void setCameraSize(float width, float height, float scale)
    {
        CameraWidth = width;
        CameraHeight = height;
        GlobalScale = scale * GameConsts.ScaleRatio;
    }

    #region notices
    public static void AddNewItemToInventory(int num)
    {
        PlayerPrefs.SetInt(GameConsts.DEFAULT_NEW_ITEM_QUANTITY, PlayerPrefs.GetInt(GameConsts.DEFAULT_NEW_ITEM_QUANTITY, 0) + num);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Counts one more showing of the tutorial image with this index; a negative index is none.
    /// </summary>
    public static void ReCheckTimesShowImageTutorial(int tag)
    {
        if (tag < 0)
        {
            return;
        }
        string key = "TIMES_SHOW_IMAGE_TUTORIAL_" + tag;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
    }

    public static void addListClothNotice(string type, string id)
    {
        if (!PlayerData.Current.listClothNotice.ContainsKey(type))
        {
            PlayerData.Current.listClothNotice[type] = new Dictionary<string, int>();
        }
        PlayerData.Current.listClothNotice[type][id] = 1;
    }

    public static void addListEffectNotice(string id)
    {
        PlayerData.Current.listEffectNotice[id] = 1;
    }
    #endregion
}
