/*
 * Holds mission-wide static state: enums naming the subtypes that mission events carry,
 * per-category counters, preference key strings, and the lists of regular and special missions.
 * Because everything is static, values are shared by all callers and last for the whole run of the
 * app rather than per scene. GetMissionTime reads a category's stored count from PlayerPrefs,
 * chosen by the mission item's type.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MissionValue
{
    /// <summary>
    /// Unbox subtypes run from 0 for None to 8 for LegenDary, in declaration order.
    /// </summary>
    public enum UnboxType
    {
        None = 0,
        Time,
        Hat,
        Neck,
        Face,
        Wing,
        CommonBox,
        RareBox,
        LegenDary,
    }

    /// <summary>
    /// None is 0 and each garden takes the next integer, so RoseCastle is 10.
    /// </summary>
    public enum GardenType
    {
        None = 0,
        RedLeveasGarden,
        FrozenBamBooGarden,
        GalaxyGarden,
        CandyGarden,
        SkyLand,
        SpaceStation,
        Crystal,
        WonderLand,
        ChessPlayground,
        RoseCastle,
    }

    /// <summary>
    /// None sits at -2, outside the 0-based color range, so it never equals a real color; Blue is 0
    /// through Yellow at 5.
    /// </summary>
    public enum CollectPieceType
    {
        None = -2,

        Blue = 0,
        Green,
        Orange,
        Red,
        White,
        Yellow,
    }

    /// <summary>
    /// Striped starts at 3, so Bordered is 4 and Rainbow 5; None is again -2, apart from every real
    /// value.
    /// </summary>
    public enum CreatePieceType
    {
        None = -2,

        Striped = 3,
        Bordered,
        Rainbow
    }

    public enum ToyType
    {
        None = 0,

        Bone,
        Mouse,
        Chili,
        GiantDonut,
        Ball,
        Carrot,
        Candy,
        Firework,
        MusicBox,
        Chocolate,
        Cupcake
    }

    public enum LikeSocialType
    {
        None = 0,

        Facebook,
        Twitter
    }

    /// <summary>
    /// TriggerMissionCamera posts these values with the OnTookPhoto event, though TalkingCats and
    /// XmassTree are not posted there.
    /// </summary>
    public enum TookPhotoType
    {
        None = 0,

        SleepingCat,
        EattingCat,
        hungryCat,
        TalkingCat,
        ChasingCat,
        TalkingCats,
        GiantCats,
        XmassTree
    }

    /// <summary>
    /// Collectible kinds run from 1 (SolidBulbs) to 27 (EasterEgg); 0 means None.
    /// </summary>
    public enum CollectType
    {
        None = 0,

        SolidBulbs,
        SolidBalls,
        SolidBells,
        StripedBalls,
        StripedBells,
        StripedBulbs,
        DotsBalls,
        DotsBells,
        DotsBulbs,
        Weaths,
        ColorBombs,
        CommonBoxes,
        RareBoxes,
        LegendaryBoxes,
        Stars,
        SolidPines,
        NormalHeart,
        SolidBow,
        StripedPines,
        StripedHeart,
        StripedBows,
        DotsBows,
        BorderedHeart,
        DotsPines,
        Leaf,
        Ecards,
        EasterEgg
    }

    public static bool IsFirstTimePlayGame;

    /// <summary>
    /// In-memory counters; a static int stays 0 until something assigns it.
    /// </summary>
    public static int CurrentTimeUnbox;
    public static int CurrentFeedCats;
    public static int CurrentTimeLevelUp;
    public static int CurrentTimeDress;
    public static int CurrentTimeEarnCoins;
    public static int CurrentTimeFishing;
    public static int CurrentTimeTapCat;
    public static int CurrentTimeTookPhoto;
    public static int CurrentTimeToy;
    public static int CurrentTimeUnlockGarden;
    public static int CurrentTimeCollect;
    public static int CurrentTimeCollectPiece;
    public static int CurrentTimeCreatePiece;
    public static int CurrentTimeEarnStars;

    /// <summary>
    /// Key strings that are public and not readonly, so any code can reassign them.
    /// </summary>
    public static string prefUnbox = "timePrefUnbox";
    public static string prefLevelUp = "timePrefLevelUp";
    public static string prefDress = "timePrefDress";
    public static string prefEarnCoins = "timeprefEarnCoins";
    public static string prefFising = "timeprefFising";
    public static string prefTapCat = "timePrefTapCat";
    public static string prefTookPhoto = "timePrefTookPhoto";
    public static string prefToy = "timePrefToy";
    public static string prefUnlockGarden = "timePrefUnlockGarden";
    public static string prefFeedCats = "timePrefFeedCats";
    public static string prefCollect = "timePrefCollects";
    public static string prefCollectPiece = "timePrefCollectPieces";
    public static string prefCreatePiece = "timePrefCreatePieces";
    public static string prefEarnStars = "timePrefEarnStars";

    /// <summary>
    /// Regular mission lists, created empty when the type initializes and shared by every caller.
    /// </summary>
    public static List<MissionItems> currentMission = new List<MissionItems>();
    public static List<MissionItems> currentMisionActive = new List<MissionItems>();
    public static List<MissionItems> waitingForClaim = new List<MissionItems>();

    /// <summary>
    /// The same three-list arrangement for special missions.
    /// </summary>
    public static List<SpecialMissionItems> currentSpecialMission = new List<SpecialMissionItems>();
    public static List<SpecialMissionItems> currentSpecialMissionActive = new List<SpecialMissionItems>();
    public static List<SpecialMissionItems> waitingForSpecialClaim = new List<SpecialMissionItems>();

    /// <summary>
    /// Picks a PlayerPrefs key from the item's misionType and returns the integer stored there.
    /// PlayerPrefs.GetInt yields 0 for a key never saved, and any type without a case falls through
    /// to the final return 0, so both read as zero. For example, a FeedCats item reads the key
    /// CurrentFeedCats.
    /// </summary>
    public static int GetMissionTime(MissionItems item)
    {
        switch (item.misionType)
        {
            case MissionsType.EarnCoins:
                return PlayerPrefs.GetInt("CurrentTimeEarnCoins");
            case MissionsType.Dress:
                return PlayerPrefs.GetInt("CurrentTimeDress");
            case MissionsType.FeedCats:
                return PlayerPrefs.GetInt("CurrentFeedCats");
            case MissionsType.Fishing:
                return PlayerPrefs.GetInt("CurrentTimeFishing");
            case MissionsType.LevelUp:
                return PlayerPrefs.GetInt("CurrentTimeLevelUp");
            case MissionsType.TapCat:
                return PlayerPrefs.GetInt("CurrentTimeTapCat");
            case MissionsType.TookPhotos:
                return PlayerPrefs.GetInt("CurrentTimeTookPhoto");
            case MissionsType.Toy:
                return PlayerPrefs.GetInt("CurrentTimeToy");
            case MissionsType.Unbox:
                return PlayerPrefs.GetInt("CurrentTimeUnbox");
            case MissionsType.UnlockGarden:
                return PlayerPrefs.GetInt("CurrentTimeUnlockGarden");
            case MissionsType.Collect:
                return PlayerPrefs.GetInt("CurrentTimeCollect");
            default:
                break;
        }
        return 0;
    }
}
