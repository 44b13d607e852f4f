/*
 * Holds the game's shared settings in one class: fixed values such as scene names, resource paths,
 * candy and sound ids, tags and event names, plus a few static fields that act as global flags,
 * counters and cached objects. Callers never create an instance; they read GameConsts members
 * directly. The const values are fixed when the code compiles, while each static field exists once
 * per running app and any code can change it at any time. Only randomMode runs logic, picking one
 * of the first three puzzle mode ids. Nothing in this class resets the static fields, so each
 * keeps its last assigned value until some other code writes it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// The class is not marked static, so it could be instantiated, but every member is const or
/// static, so an instance would carry no data of its own.
/// </summary>
public class GameConsts {
	public const int MaximumLoadGarden = 8;
	/// <summary>
	/// The counter and flags below are shared mutable state. Each starts at the value shown and
	/// changes only when other code assigns it, so a writer that sets a flag and never clears it
	/// leaves it set for every later reader, in any scene.
	/// </summary>
	public static int NumberOfMissionFinish = 0;
	public static bool WaitingForClaim = false;
	public static bool IsBoardMissionActive = false;
	public static bool IsOpeningDonateBox = false;
	public static bool IsClosingPanelItem = false;
	///////////////////////////////////////////////////////////////////////////////////
	// SETTING
	///////////////////////////////////////////////////////////////////////////////////
	public static ShareSocial shareSocial = ShareSocial.Other; //+++ASSIGN-BUILD+++//
    /// <summary>
    /// Being const, this string is copied into every place that uses it at compile time, so
    /// changing it takes effect only after a rebuild, unlike the static shareSocial field above it,
    /// which can be reassigned while the game runs.
    /// </summary>
    public const string DEFAULT_PACKAGE_NAME = "com.example.catgame.mi"; //+++ASSIGN-BUILD+++//
	public const string DEFAULT_APPLE_ID = "APPLE_APP_ID";
	////////////////////////////////////////////////////////////////////////////////
	// BOARD
	////////////////////////////////////////////////////////////////////////////////
	public const float DEFAULT_CAMERA_ASPECT = 0.75f;
	/// <summary>
	/// The default width and height match the default aspect: 1536 / 2048 = 0.75, the value of
	/// DEFAULT_CAMERA_ASPECT. This is a portrait layout, with height greater than width.
	/// </summary>
	public const float DEFAULT_SCREEN_WIDTH = 1536.0f;
	public const float DEFAULT_SCREEN_HEIGHT = 2048.0f;
	/// <summary>
	/// Starts at 1, meaning no scaling. It is a static field rather than a const so it can be set
	/// at run time; any read before that assignment gets 1.
	/// </summary>
	public static float ScaleRatio = 1f;

	////////////////////////////////////////////////////////////////////////////////
	// PUZZLE GAME MODE
	////////////////////////////////////////////////////////////////////////////////
	public const int DEFAULT_MODE_FEED_TYPE_ID = 0;
	/// <summary>
	/// Mode ids run from 0 to 3 with one id per mode and no gaps. randomMode below relies on the
	/// first ids being contiguous from 0, because it draws from a single integer range.
	/// </summary>
	public const int DEFAULT_MODE_GIFT_TYPE_ID = 1;
	public const int DEFAULT_MODE_LOCKET_TYPE_ID = 2;
	public const int DEFAULT_MODE_BAKING_TYPE_ID = 3;
	/// <summary>
	/// Unity's integer Random.Range excludes its upper bound, so Range(0, 3) returns 0, 1 or 2 with
	/// equal chance and never returns DEFAULT_MODE_BAKING_TYPE_ID (3). To let a fourth mode be
	/// drawn, the bound would have to be raised to 4, and any id added to the pool must stay next
	/// to the others for one range to cover it.
	/// </summary>
	public static int randomMode ()
	{
		return UnityEngine.Random.Range(0, 3);	// Only include FEED, GIFT, and LOCKET
	}

	////////////////////////////////////////////////////////////////////////////////
	// UTILITY
	////////////////////////////////////////////////////////////////////////////////
	public const string DEFAULT_PUSH_NOTIFICATION_ID = "local_push";

	////////////////////////////////////////////////////////////////////////////////
	// SCENES
	////////////////////////////////////////////////////////////////////////////////
	public const string DEFAULT_SCENE_GAME_NAME = "State_Game";
	/// <summary>
	/// Only the string values reach the code that uses these constants. Renaming a constant is a
	/// compile-time change that the compiler checks, while editing a string silently changes what
	/// every user receives.
	/// </summary>
	public const string DEFAULT_SCENE_SIMULATION_NAME = "State_Simulation";
	public const string DEFAULT_SCENE_SIMULATION_SKY_NAME = "State_Simulation_Sky";
	public const string DEFAULT_SCENE_SIMULATION_WONDERLAND_NAME = "State_Simulation_WonderLand";
	public const string DEFAULT_SCENE_SPLASH_NAME = "State_Splash";
	public const string DEFAULT_SCENE_LOADING_NAME = "State_Loading";
	public const string DEFAULT_SCENE_ECARDS_NAME = "State_eCards";
	public const string DEFAULT_SCENE_EDITOR_MODE = "State_Editor";
	public const string DEFAULT_SCENE_STATE_EMPTY = "State_Empty";
	public const string DEFAULT_SCENE_FRIENDZONE_NAME = "State_FriendZone1";
	public const string DEFAULT_SCENE_FRIENDZONE2_NAME = "State_FriendZone2";
	public const string DEFAULT_SCENE_FRIENDZONE3_NAME = "State_FriendZone3";

	////////////////////////////////////////////////////////////////////////////////
	// PREFAB PATH
	////////////////////////////////////////////////////////////////////////////////
	public const string DEFAULT_PREFAB_CAMERA_REGION = "prefabs/simulation/takephoto/CameraRegion";
	/// <summary>
	/// Paths here use forward slashes and no file extension. Most name a single prefab, while the
	/// entries that end in a slash (DEFAULT_PREFAB_RATING_REWARD_PATH and the folder paths under
	/// VISITOR CAT and MISSION) are prefixes meant to have a name appended.
	/// </summary>
	public const string DEFAULT_PREFAB_DIALOG_UNBLOCK_GARDEN = "prefabs/simulation/DialogUnblockGarden";
	public const string DEFAULT_PREFAB_DIALOG_UNBOX_REWARD = "prefabs/simulation/DialogUnboxReward";
	public const string DEFAULT_PREFAB_DIALOG_ALERT = "prefabs/simulation/DialogAlert";
	public const string DEFAULT_PREFAB_DIALOG_FORCE_UPDATE = "prefabs/simulation/DialogForceUpdate";
	public const string DEFAULT_PREFAB_DIALOG_YES_NO = "prefabs/simulation/DialogYesNo";
    public const string DEFAULT_PREFAB_DIALOG_EXTEND_POPULATION = "prefabs/simulation/DialogExtendPopulation";
	public const string DEFAULT_PREFAB_DIALOG_YES_NO_SMALL = "prefabs/simulation/DialogYesNoSmall";
	public const string DEFAULT_PREFAB_DIALOG_THANK_YOU = "prefabs/simulation/DialogThankYou";
	public const string DEFAULT_PREFAB_DIALOG_DIAMOND_SHOP = "prefabs/simulation/DialogDiamondShop";
	public const string DEFAULT_PREFAB_DIALOG_COIN_SHOP = "prefabs/simulation/DialogCoinShop";
	public const string DEFAULT_PREFAB_DIALOG_DONATE_BOX = "prefabs/simulation/DialogDonateBox";
	public const string DEFAULT_PREFAB_DIALOG_NO_SPACE = "prefabs/simulation/DialogNoSpace";
	public const string DEFAULT_PREFAB_DIALOG_STORAGE_OFFER = "prefabs/simulation/DialogStorageOffer";
	public const string DEFAULT_PREFAB_DIALOG_DAILY_REWARD = "prefabs/simulation/dailyreward/DialogDailyReward";
	/// <summary>
	/// The constant names here and in DEFAULT_PREFAB_DIALOG_MORE_MISSION differ from the prefab
	/// names in their paths. The path string, not the constant name, decides which prefab is meant.
	/// </summary>
	public const string DEFAULT_PREFAB_DIALOG_FREE_STUFF = "prefabs/simulation/DialogFreeCat";
	public const string DEFAULT_PREFAB_DIALOG_MORE_FOOD = "prefabs/simulation/DialogMoreFood";
	public const string DEFAULT_PREFAB_DIALOG_MORE_MISSION = "prefabs/simulation/DialogMoreBus";
	public const string DEFAULT_PREFAB_DIALOG_OPTION = "prefabs/simulation/DialogOption";
	public const string DEFAULT_PREFAB_DIALOG_BUS_INFO = "prefabs/simulation/DialogBusInfo";
	public const string DEFAULT_PREFAB_DIALOG_ALBUM = "prefabs/simulation/DialogAlbum";
	public const string DEFAULT_PREFAB_DIALOG_OUT_OF_BATTERY = "prefabs/simulation/DialogOutOfBattery";
	public const string DEFAULT_PREFAB_DIALOG_POWER_UP_SHOP = "prefabs/simulation/DialogPowerupShop";
	/// <summary>
	/// This dialog and DEFAULT_PREFAB_ICE_CUBE sit under the puzzle folder, the tutorial entries
	/// sit under tutorial, and the credits sit under credit. Most other dialogs here share the
	/// simulation folder.
	/// </summary>
	public const string DEFAULT_PREFAB_DIALOG_MORE_TURN = "prefabs/puzzle/dialog/DialogMoreTurn";
	public const string DEFAULT_PREFAB_DIALOG_TUTORIAL_CAMERA = "prefabs/tutorial/TutorialCamera";
	public const string DEFAULT_PREFAB_DIALOG_RATING = "prefabs/simulation/DialogRating";
	public const string DEFAULT_PREFAB_DIALOG_CREDIT = "prefabs/credit/Credits";
	public const string DEFAULT_PREFAB_DIALOG_LANGUAGE_SELECT = "prefabs/simulation/DialogLanguageSelection";
	public const string DEFAULT_PREFAB_DIALOG_CATBOOK = "prefabs/simulation/DialogCatBook";
	public const string DEFAULT_PREFAB_DIALOG_ASK_FRIENDS = "prefabs/simulation/DialogAskFriends";
	public const string DEFAULT_PREFAB_DIALOG_FB_REQUESTS = "prefabs/simulation/DialogFBRequests";
    public const string DEFAULT_PREFAB_DIALOG_HALLOWEEN_PACK = "prefabs/simulation/DialogHalloweenPack";
    public const string DEFAULT_PREFAB_DIALOG_DDNA_OFFER = "prefabs/simulation/DialogDDNAOffer";
    public const string DEFAULT_PREFAB_DIALOG_CHANGE_NICK_NAME = "prefabs/simulation/DialogChangeNickName";
    public const string DEFAULT_PREFAB_DIALOG_GARDEN = "prefabs/simulation/DialogGarden";
    public const string DEFAULT_PREFAB_DIALOG_TRANSFER_DATA = "prefabs/simulation/DialogTransferData";
    public const string DEFAULT_PREFAB_DIALOG_UPLOAD_DATA = "prefabs/simulation/DialogUploadData";  
	public const string DEFAULT_PREFAB_ICE_CUBE = "prefabs/puzzle/IceCube";
	public const string DEFAULT_PREFAB_FRIEND = "prefabs/simulation/FBFriend";
	public const string DEFAULT_PREFAB_REQUEST = "prefabs/simulation/FBRequest";
	public const string DEFAULT_PREFAB_CLAIM_FISH = "prefabs/simulation/ClaimFishEffect";
	public const string DEFAULT_PREFAB_TUTORIAL_MASK_1 = "prefabs/tutorial/TutorialMask1";
	public const string DEFAULT_PREFAB_TUTORIAL_MASK_2 = "prefabs/tutorial/TutorialMask2";
    public const string DEFAULT_PREFAB_TUTRIAL_VISIT = "prefabs/Visitor/VisitTutorial";
    /// <summary>
    /// The trailing slash lets callers join this prefix with a name: "prefabs/Visitor/ItemReward/"
    /// + "X" gives "prefabs/Visitor/ItemReward/X". Without the slash, the name would run straight
    /// into the folder name.
    /// </summary>
    public const string DEFAULT_PREFAB_RATING_REWARD_PATH = "prefabs/Visitor/ItemReward/";

	////////////////////////////////////////////////////////////////////////////////
	// GAME PLAY SETTING
	////////////////////////////////////////////////////////////////////////////////
	public const float DEFAULT_TIME_PLAY = 60f;
	public const int DEFAULT_GAME_TURN = 10;
	/// <summary>
	/// Swipe directions are numbered 1 to 4, so a direction value of 0, the default for an int,
	/// matches none of them.
	/// </summary>
	public const int DEFAULT_SWIPE_DIRECTION_LEFT = 1;
	public const int DEFAULT_SWIPE_DIRECTION_UP = 2;
	public const int DEFAULT_SWIPE_DIRECTION_RIGHT = 3;
	public const int DEFAULT_SWIPE_DIRECTION_DOWN = 4;
	/// <summary>
	/// This value is zero, so any wait measured by it is empty; DEFAULT_TIME_RESTART_GAME is the
	/// only non-zero timing in this pair.
	/// </summary>
	public const float DEFAULT_TIME_READY_GAME = 0f;
	public const float DEFAULT_TIME_RESTART_GAME = 2f;

	////////////////////////////////////////////////////////////////////////////////
	// CANDY
	////////////////////////////////////////////////////////////////////////////////
	// --- INITIAL CANDY (always push to pool first)
	public const string DEFAULT_TAG_CANDY = "candy";
	/// <summary>
	/// Multi-cell pieces use families of tags: numbered tags ending in 11, 22 or 33, plus one
	/// shared tag ending in part. The blocker family has only the 11 form next to its part tag.
	/// Tags are compared as text, so a spelling mismatch gives no compile error.
	/// </summary>
	public const string DEFAULT_TAG_DROP = "drop";
	public const string DEFAULT_TAG_GIFT11 = "gift11"; // left part of a candy border gift
	public const string DEFAULT_TAG_GIFT22 = "gift22"; // right part of a candy border gift
	public const string DEFAULT_TAG_GIFT33 = "gift33"; // left part of a candy border gift
	public const string DEFAULT_TAG_GIFTPART = "giftpart";
	public const string DEFAULT_TAG_LOCKET11 = "locket11";
	public const string DEFAULT_TAG_LOCKET22 = "locket22";
	public const string DEFAULT_TAG_LOCKET33 = "locket33";
	public const string DEFAULT_TAG_LOCKETPART = "locketpart";
	public const string DEFAULT_TAG_BLOCKER11 = "blocker11";
	public const string DEFAULT_TAG_BLOCKERPART = "blockerpart";

	// First candy id
	public const int DEFAULT_CANDY_1_ID = 0;
	public const int DEFAULT_CANDY_2_ID = 1;
	public const int DEFAULT_CANDY_3_ID = 2;
	public const int DEFAULT_CANDY_4_ID = 3;
	public const int DEFAULT_CANDY_5_ID = 4;
	public const int DEFAULT_CANDY_6_ID = 5;

	// --- SPECIAL CANDY
	// Special candy
	public const int DEFAULT_CANDY_DIAMOND_ID = 6;
	/// <summary>
	/// The three gift candy ids 7, 8 and 9 line up in order with DEFAULT_GIFT_TYPE_1 to 3. Each id
	/// is the gift type plus 6, for example 1 + 6 = 7.
	/// </summary>
	public const int DEFAULT_CANDY_GIFT_1_ID = 7;
	public const int DEFAULT_CANDY_GIFT_2_ID = 8;
	public const int DEFAULT_CANDY_GIFT_3_ID = 9;
	public const int DEFAULT_CANDY_BLOCKER_1_ID = 10;
	public const int DEFAULT_CANDY_ROCK_ID = 11;
	public const int DEFAULT_CANDY_METAL_ID = 12;
	public const int DEFAULT_CANDY_FISH_ID = 13;

	// Goal target candy
	public const int DEFAULT_CANDY_CUPCAKE_ID = 14;
	public const int DEFAULT_CANDY_JAMJAR_ID = 15;
	public const int DEFAULT_CHOCOLATE_CAT_ID = 16;
	public const int DEFAULT_COOKIE_ID = 17;

	public const float DEFAULT_CANDY_NEAR_LIMIT = 0.8f;

	/// <summary>
	/// Gift types start at 1, not 0. Each type n is paired by its number with the animation name in
	/// DEFAULT_GIFT_TYPE_n_ANIM_NAME below.
	/// </summary>
	public const int DEFAULT_GIFT_TYPE_1 = 1;	// 4x3 size
	public const int DEFAULT_GIFT_TYPE_2 = 2;	// 3x4 size
	public const int DEFAULT_GIFT_TYPE_3 = 3;	// 3x3 size
	public const string DEFAULT_GIFT_TYPE_1_ANIM_NAME = "common_idle";	// 4x3 size
	public const string DEFAULT_GIFT_TYPE_2_ANIM_NAME = "rare_idle";	// 3x4 size
	public const string DEFAULT_GIFT_TYPE_3_ANIM_NAME = "legendary_idle";	// 3x3 size

	// Candy type
	public const int DEFAULT_CANDY_NONE = 0;
	/// <summary>
	/// Candy types count up from DEFAULT_CANDY_NONE (0). Because an int field defaults to 0 in C#,
	/// an unset type reads as none rather than as one of these special kinds.
	/// </summary>
	public const int DEFAULT_CANDY_NORMAL_LINE = 1;				// 4 candies in swipe direction
	public const int DEFAULT_CANDY_SPECIAL_LINE_LEFTRIGHT = 2;	// Horizontal 
	public const int DEFAULT_CANDY_SPECIAL_LINE_TOPDOWN = 3;	// Vertical
	public const int DEFAULT_CANDY_SPECIAL_SQUARE = 4;			// 3x3 candies
	public const int DEFAULT_CANDY_SPECIAL_SPHERE = 5;			// 5 candies in swipe direction

	// Reward position
	public const int DEFAULT_REWARD_POINT_LINE_LEFTRIGHT_ID = 0;
	/// <summary>
	/// Reward point ids run from 0 to 8 without gaps. Going by their names, ids 0 to 3 cover single
	/// specials and ids 4 to 8 cover pairings.
	/// </summary>
	public const int DEFAULT_REWARD_POINT_LINE_TOPDOWN_ID = 1;
	public const int DEFAULT_REWARD_POINT_SQUARE_ID = 2;
	public const int DEFAULT_REWARD_POINT_SPHERE_ID = 3;
	public const int DEFAULT_REWARD_POINT_LINE_VS_LINE_ID = 4;
	public const int DEFAULT_REWARD_POINT_LINE_VS_SQUARE_LEFT_RIGHT_ID = 5;
	public const int DEFAULT_REWARD_POINT_LINE_VS_SQUARE_TOP_DOWN_ID = 6;
	public const int DEFAULT_REWARD_POINT_SQUARE_VS_SQUARE_ID = 7;
	public const int DEFAULT_REWARD_POINT_SPHERE_VS_SPHERE_ID = 8;
	
	// Animation names
	public const string DEFAULT_EFFECT_SQUARE_NAME = "3x3activ";
	public const string DEFAULT_EFFECT_LINE_LEFTRIGHT_NAME = "4activ_horizon";
	public const string DEFAULT_EFFECT_LINE_TOPDOWN_NAME = "4activ_vetical";
	public const string DEFAULT_EFFECT_SPECIAL_APPEAR_NAME = "appear";
	public const string DEFAULT_EFFECT_SPECIAL_FUSION_NORMAL_NAME = "fusion_normal";
	public const string DEFAULT_EFFECT_SPECIAL_FUSION_MONSTER_NAME = "fusion";

	// Combo type effect naming
	public const string DEFAULT_EFFECT_COMBO_SPECIAL_LINE_VS_SQUARE_NAME = "3x3vs4";
	public const string DEFAULT_EFFECT_COMBO_SPECIAL_SQUARE_VS_SQUARE_NAME = "33x33";
	/// <summary>
	/// Sphere combos come as fusion and active pairs for sphere, square and line partners. The
	/// normal partner has only a fusion name, and the replace effect stands on its own.
	/// </summary>
	public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_SPHERE_FUSION_NAME = "5_GodCat_55";
	public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_SPHERE_ACTIVE_NAME = "5_active_normal";
	public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_SQUARE_FUSION_NAME = "5_GodCat_explode";
	public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_SQUARE_ACTIVE_NAME = "5_active_explode";
	public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_LINE_FUSION_NAME = "5_GodCat_striple";
	public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_LINE_ACTIVE_NAME = "5_active_striple";
	public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_NORMAL_FUSION_NAME = "5_GodCat_normal";
	public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_REPLACE_NAME = "5_replace";

	// Shuffle animation
	public const string DEFAULT_EFFECT_SHUFFLE_NAME = "Shuffle_appear";

	// - HINT
	public const int DEFAULT_HINT_DIRECTION_LEFTRIGHT = 1;
	/// <summary>
	/// Hint directions use 1 and 2, leaving 0 unused, just as the swipe directions do. Going by
	/// their names, the left and right animations belong to 1 and the up and down animations belong
	/// to 2.
	/// </summary>
	public const int DEFAULT_HINT_DIRECTION_TOPDOWN = 2;
	public const string DEFAULT_HINT_ANIM_LEFT = "Hint_Left";
	public const string DEFAULT_HINT_ANIM_RIGHT = "Hint_Right";
	public const string DEFAULT_HINT_ANIM_TOP = "Hint_Up";
	public const string DEFAULT_HINT_ANIM_DOWN = "Hint_Down";

	// - COMBO
	public const float DEFAULT_SPHERE_DELAY_TIME = 0.1f;
	/// <summary>
	/// The per-candy delay is fifty times smaller than the combo delay. For example, 9 steps at
	/// 0.01 add up to 0.09, which is still under the 0.5 value below.
	/// </summary>
	public const float DEFAULT_COMBO_SPECIAL_LINE_VS_SQUARE_CANDY_DELAY_TIME = 0.01f;
	public const float DEFAULT_COMBO_SPECIAL_LINE_VS_SQUARE_DELAY_TIME = 0.5f;

	////////////////////////////////////////////////////////////////////////////////
	// SOUND
	////////////////////////////////////////////////////////////////////////////////
	// Sound index
	public const int DEFAULT_SOUND_1STAR_INDEX = 0;
	/// <summary>
	/// Sound indices run from 0 to 74 with no gaps or repeats. A new sound should take 75, because
	/// reusing a number would make two names refer to the same index.
	/// </summary>
	public const int DEFAULT_SOUND_2STAR_INDEX = 1;
	public const int DEFAULT_SOUND_3STAR_INDEX = 2;
	public const int DEFAULT_SOUND_BACKGROUND_MUSIC_INDEX = 3;
	public const int DEFAULT_SOUND_DROP_INDEX = 4;
	public const int DEFAULT_SOUND_END_GAME_INDEX = 5;
	public const int DEFAULT_SOUND_MATCH3_1_INDEX = 6;
	public const int DEFAULT_SOUND_MATCH3_2_INDEX = 7;
	public const int DEFAULT_SOUND_MATCH3_3_INDEX = 8;
	public const int DEFAULT_SOUND_MATCH3_4_INDEX = 9;
	public const int DEFAULT_SOUND_MATCH3_5_INDEX = 10;
	public const int DEFAULT_SOUND_MATCH4_INDEX = 11;
	public const int DEFAULT_SOUND_MATCH4_ACTIVATE_INDEX = 12;
	public const int DEFAULT_SOUND_MATCH5_INDEX = 13;
	public const int DEFAULT_SOUND_MATCH5_ACTIVATE_INDEX = 14;
	public const int DEFAULT_SOUND_MATCH33_INDEX = 15;
	public const int DEFAULT_SOUND_MATCH33_ACTIVATE_INDEX = 16;
	public const int DEFAULT_SOUND_SWAP_INDEX = 17;
	public const int DEFAULT_SOUND_MATCH5_CAT_TALK = 18;
	public const int DEFAULT_SOUND_COMBO_33_4_ACTIVATE = 19;
	public const int DEFAULT_SOUND_COMBO_33_4_HAND = 20;
	public const int DEFAULT_SOUND_MEOW_WAR_CAT1 = 21;
	public const int DEFAULT_SOUND_MEOW_WAR_CAT2 = 22;
	public const int DEFAULT_SOUND_END_GAME_FAIL = 23;
	public const int DEFAULT_SOUND_FEED_END_GAME_CAT = 24;
	public const int DEFAULT_SOUND_GIFT_COLLECT = 25;
	public const int DEFAULT_SOUND_LOCKET_EXPLODE = 26;
	public const int DEFAULT_SOUND_GIFT_FLY = 27;
	public const int DEFAULT_SOUND_LOCKET_SHAKE = 28;
	public const int DEFAULT_SOUND_LADYBUG_FLY = 29;
	public const int DEFAULT_SOUND_LADYBUG_HIT = 30;
	public const int DEFAULT_SOUND_POWERUP_HIT = 31;
	public const int DEFAULT_SOUND_MATCH5_SHOOT = 32;
    public const int DEFAULT_SOUND_SHUFFLE = 33;
	public const int DEFAULT_SOUND_LOCKET_HIT = 34;
	public const int DEFAULT_SOUND_BENTO_HIT = 35;
	public const int DEFAULT_SOUND_MATCH5_TURN_TO_SPECIAL = 36;
	public const int DEFAULT_SOUND_MEOW_WAR_BACKGROUND = 37;
	public const int DEFAULT_SOUND_UNBOX_GIFT_LAND = 38;
	public const int DEFAULT_SOUND_UNBOX_GIFT_REVEAL = 39;
    public const int DEFAULT_SOUND_LEVEL_UP_PAPER_GUN = 40;

    /// <summary>
    /// The simulation block starts at 41, directly after DEFAULT_SOUND_LEVEL_UP_PAPER_GUN (40).
    /// Some later entries, such as DEFAULT_SOUND_BUTTON (62) and DEFAULT_SOUND_ROCK_HIT (72), lack
    /// the SIMULATION prefix; only the number decides the index.
    /// </summary>
    public const int DEFAULT_SOUND_SIMULATION_BACKGROUND_MUSIC = 41;
	public const int DEFAULT_SOUND_SIMULATION_CAT_TALK_1 = 42;
	public const int DEFAULT_SOUND_SIMULATION_CAT_TALK_2 = 43;
	public const int DEFAULT_SOUND_SIMULATION_CHILLI_THEME = 44;
	public const int DEFAULT_SOUND_SIMULATION_CAT_DARE = 45;
	public const int DEFAULT_SOUND_SIMULATION_DOG_BARK = 46;
	public const int DEFAULT_SOUND_SIMULATION_ENVIROMENT_1 = 47;
	public const int DEFAULT_SOUND_SIMULATION_ENVIROMENT_2 = 48;
	public const int DEFAULT_SOUND_SIMULATION_ENVIROMENT_3 = 49;
	public const int DEFAULT_SOUND_SIMULATION_ENVIROMENT_4 = 50;
	public const int DEFAULT_SOUND_SIMULATION_FOOT_STEP_1 = 51;
	public const int DEFAULT_SOUND_SIMULATION_FOOT_STEP_2 = 52;
	public const int DEFAULT_SOUND_SIMULATION_BACKGROUND_MUSIC_SHOP = 53;
	public const int DEFAULT_SOUND_SIMULATION_BACKGROUND_MUSIC_BOX = 54;
	public const int DEFAULT_SOUND_SIMULATION_MOUSE = 55;
	public const int DEFAULT_SOUND_SIMULATION_TOUCH_CAT_LIE = 56;
	public const int DEFAULT_SOUND_SIMULATION_TURN_TO_SPECIAL = 57;
	public const int DEFAULT_SOUND_SIMULATION_TOUCH_CAT_WASH_FACE = 58;
	public const int DEFAULT_SOUND_SIMULATION_TOUCH_CAT_RUN_AWAY = 59;
	public const int DEFAULT_SOUND_SIMULATION_CAT_NOTICE = 60;
	public const int DEFAULT_SOUND_SIMULATION_CHILLI_REPEAT = 61;
	public const int DEFAULT_SOUND_BUTTON = 62;
	public const int DEFAULT_SOUND_SIMULATION_BUY_SUCCESS = 63;
	public const int DEFAULT_SOUND_SIMULATION_CAMERA = 64;
	public const int DEFAULT_SOUND_SIMULATION_COIN = 65;
	public const int DEFAULT_SOUND_SIMULATION_GIANTSTEP = 66;
	public const int DEFAULT_SOUND_SIMULATION_GRASS = 67;
	public const int DEFAULT_SOUND_SIMULATION_LEAF = 68;
	public const int DEFAULT_SOUND_SIMULATION_SNOW = 69;
	public const int DEFAULT_SOUND_SIMULATION_SHOP_OPEN = 70;
	public const int DEFAULT_SOUND_LOADING_BACKGROUND_MUSIC = 71;
	public const int DEFAULT_SOUND_ROCK_HIT = 72;
	public const int DEFAULT_SOUND_ROCK_BREAK = 73;
    public const int DEFAULT_SOUND_ICE_CUBE_HIT = 74;

	// Sound var
	public const string DEFAULT_KEY_HAS_USE_CAT_PAW = "HAS_USE_CAT_PAW";

	////////////////////////////////////////////////////////////////////////////////
	// LANGUAGES CODE
	////////////////////////////////////////////////////////////////////////////////
	public const string LANG_CODE_KEY = "LANG_CODE";

	////////////////////////////////////////////////////////////////////////////////
	// CAT ITEMS
	////////////////////////////////////////////////////////////////////////////////
	public const string DEFAULT_CAT_ITEM_TAG = "catitem";
	public const string DEFAULT_CLOTH_ITEM_TAG = "clothitem";
	public const float DEFAULT_PANEL_ITEM_OFFSET = 40.0f;

	/// <summary>
	/// Although the name mentions a quantity, this constant holds a text key, not a count.
	/// </summary>
	public const string DEFAULT_NEW_ITEM_QUANTITY = "newitems";

	public const int DEFAULT_MAX_CAPACITY_OF_GARDEN = 9;  // 8 gardens and 1 garden for love master

	////////////////////////////////////////////////////////////////////////////////
	// VISITOR CAT
	////////////////////////////////////////////////////////////////////////////////
	public const float DEFAULT_MAX_TIME_REGENT_LOVE_MASTER = 15f;  // 15 seconds
	/// <summary>
	/// These garden counts are static fields, not consts, so code can change them at run time.
	/// Reads made before any such change get 5, 3 and 3.
	/// </summary>
	public static int NUM_OF_EARTH_GARDEN = 5;
	public static int NUM_OF_SKY_GARDEN = 3;
	public static int NUM_OF_WONDERLAND_GARDEN = 3;
	public const string DEFAULT_SHOP_HAS_REFRESH_FEATURED = "refresh_featured_shop";
	public const string DEFAULT_SHOP_NEW_ITEM_UNLOCKED = "new_item_unlocked";
	public const string DEFAULT_MEOW_RENDERER_PREFAB_PATH = "prefabs/ai/meowrenderer/";
	public const string DEFAULT_MEOW_UI_PREFAB_PATH = "prefabs/ai/meowUI/";
	public const string DEFAULT_CLOTH_ATTACHER_PATH = "prefabs/ai/clothattachers/";
	public const string DEFAULT_OPENBOX_PATH = "prefabs/simulation/openbox/";
	public const int MAX_MEOW = 41;
	public const int MAX_LEVEL = 15;

	public const int FRIEND_SEND_FISH = 30;

	////////////////////////////////////////////////////////////////////////////////
	// MISSION
	////////////////////////////////////////////////////////////////////////////////
	public const string DEFAULT_RESOURCES_ITEMS = "prefabs/simulation/ware/cloth/shop/item/";
	/// <summary>
	/// This is a static field, so unlike the consts around it, the value of 24 can be reassigned
	/// while the game runs.
	/// </summary>
	public static int HOURS_OF_GROOMING = 24;

	////////////////////////////////////////////////////////////////////////////////
	// CLOUD 
	////////////////////////////////////////////////////////////////////////////////

	public const string BACKUP = "BackupData";
    public const string TRANSFER_DATA = "TransferData";
    public const string FIREBASE_REF = "gs://sample-bucket.example";

	////////////////////////////////////////////////////////////////////////////////
	// CHACHEAB
	////////////////////////////////////////////////////////////////////////////////
	// MISSION
	public const string DEFAULT_UNBOX = "UNBOX";
	/// <summary>
	/// Mission type values are upper-case words, and each one is distinct, so two mission types
	/// never compare equal as strings.
	/// </summary>
	public const string DEFAULT_EARNCOINS = "EARNCOINS";
	public const string DEFAULT_TAPCAT = "TAPCAT";
	public const string DEFAULT_FEEDCATS = "FEEDCATS";
	public const string DEFAULT_FISHING = "FISHING";
	public const string DEFAULT_TOY = "TOY";
	public const string DEFAULT_COLLECT = "COLLECT";
	public const string DEFAULT_SPECIAL_TOY = "SPECIAL_TOY";
	public const string DEFAULT_COLLECT_PIECE = "COLLECT_PIECE";
	public const string DEFAULT_CREATE_PIECE = "CREATE_PIECE";
	public const string DEFAULT_EARN_STARS = "EARN_STARS";

    /// <summary>
    /// There are seven distinct decision point names: two start with EVENT_ and five start with
    /// LOCAL_. Callers receive the exact text of each value, spelling included.
    /// </summary>
    public const string EVENT_OFFER_DECISION_POINT = "OfferDecisionPoint";
    public const string EVENT_OFFER_MATCH3_DECISION_POINT = "OfferMatch3DecisionPoint";
    public const string LOCAL_OFFER_OUT_OF_MOVE_DECISION_POINT = "OfferOutOfMoveDesicionPoint";
    public const string LOCAL_OFFER_LEVEL_UP_DECISION_POINT = "OfferLevelUpDecisionPoint";
    public const string LOCAL_OFFER_OUT_OF_CAT_ANGEL_DECISION_POINT = "OfferOutOfCatAngelDecisionPoint";
    public const string LOCAL_OFFER_UNLOCK_GARDEN_DECISION_POINT = "OfferUnlockGardenDecisionPoint";
    public const string LOCAL_OFFER_MISSION_DECISION_POINT = "OfferMissionDecisionPoint";
	/// <summary>
	/// The fields from here to the end of the class are mutable offer state shared across the whole
	/// game. Each flag starts false and each reference starts null.
	/// </summary>
	public static bool IsJustLevelUp = false;
    /// <summary>
    /// This field has no initializer, so as a static bool it starts false.
    /// </summary>
    public static bool IsOfferInMatch3Cached;
	/// <summary>
	/// This list has no initializer, so it is null until some code assigns a list. Calling Add or
	/// Contains on it before then throws a NullReferenceException.
	/// </summary>
	public static List<string> UsedLocalOffer;
	/// <summary>
	/// Both offer fields start null and nothing in this class sets them, so readers have to check
	/// for null before using either one.
	/// </summary>
	public static DDNAOffer TimeOffer = null;
    public static DDNAOffer CachedOffer = null;
    /// <summary>
    /// Starts false and keeps whatever value other code last assigned, for as long as the app runs.
    /// </summary>
    public static bool IsCopyDataFromStreamingAsset = false;
}
