/*
 * Sends gameplay, economy, social and purchase analytics to the deltaDNA SDK, and uses its
 * engagement requests to drive announcements, A/B data switches and offers. Awake calls InitDDNA
 * and stamps startTime. Each recorder method then checks GameSetting.Instance.AllowTrack and
 * Application.isEditor, builds a GameEvent or Transaction, and hands it to
 * DDNA.Instance.RecordEvent. The Engage and CheckUpdate methods send an Engagement only once
 * DDNA.Instance.HasStarted is true, and act on the reply inside an SDK callback by loading
 * alternative GameModel data, setting PlayerPrefs flags or showing popups. Shared state is the
 * tutorial step counter, the session start time and the offer manager that InitDDNA creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DeltaDNA;

/// <summary>
/// Instance comes from the Singleton base. Awake overrides the base method and calls base.Awake
/// first, so whatever setup the base performs runs before the SDK is started.
/// </summary>
public class AnalyticManager : Singleton<AnalyticManager> {
	/// <summary>
	/// Clothes-shop tabs reported by SendNewShopTab. The event carries the member name produced by
	/// ToString, such as "WING", and not the number. Renumbering therefore leaves the reported
	/// values as they were, but renaming a member changes them.
	/// </summary>
	public enum ShopTap {
		HEAD = 0,
		FACE = 1,
		NECK = 2,
		WING = 4
	}
	public const string ENVIRONMENT_KEY = "YOUR_ENVIRONMENT_KEY";
	public const string COLLECT_URL = "https://collectYOUR_APP_ID.deltadna.net/collect/api";
	public const string ENGAGE_URL = "https://engageYOUR_APP_ID.deltadna.net";
	/// <summary>
	/// Created in InitDDNA. EngageOffer, CheckCurrentOffer and IsLocalOffer forward to it, so
	/// calling them before Awake has run would dereference null.
	/// </summary>
	private DDNAOfferManager _offerManager;
	/// <summary>
	/// Within this class, only SetTutorialEvent changes this, and only when tracking is allowed
	/// outside the editor. An automatic step (s == 0) increments whatever value it holds at that
	/// moment.
	/// </summary>
	public int step;
	/// <summary>
	/// Seconds value from GameUtils.getCurrentTimeSecond. Awake sets it, and each tracked
	/// SetSessionAcount call moves it forward, so every session event measures only the time since
	/// the previous one.
	/// </summary>
	public int startTime;

	/// <summary>
	/// ClientVersion is assigned before StartSDK, so the version is in place when the SDK starts.
	/// This runs unconditionally from Awake, so the SDK starts even with AllowTrack off or in the
	/// editor. Only event recording is gated; engagement requests depend on HasStarted alone.
	/// </summary>
	public void InitDDNA()
	{
		DDNA.Instance.ClientVersion = Version.strVersionNumber;			// Set version number.
		DDNA.Instance.StartSDK(ENVIRONMENT_KEY, COLLECT_URL, ENGAGE_URL);	// Start SDK.
		_offerManager = new DDNAOfferManager();
	}
	
	public String ReturnUserID()
	{
		if(DDNA.Instance.UserID == null || DDNA.Instance.UserID != String.Empty)
		{
			return DDNA.Instance.UserID;		
		}
		return String.Empty;	
	}
	
	/// <summary>
	/// Order matters here. The SDK starts and startTime is stamped before the tracking check, so
	/// the session clock and engagement requests work even when tracking is disabled. Only the
	/// fc_packageName event is skipped then.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.InitDDNA();
		this.startTime = GameUtils.getCurrentTimeSecond();
		if (!GameSetting.Instance.AllowTrack || Application.isEditor)
			return;
		// Sends Application.identifier each time Awake runs with tracking on, so every app start
		// records the package name once.
		GameEvent mGameEvent = new GameEvent("fc_packageName").AddParam("packageName", Application.identifier);
		DDNA.Instance.RecordEvent(mGameEvent);
	}
	
	/// <summary>
	/// Records a purchase in which the player receives `amount` Diamonds as premium currency and
	/// spends `cost` in the real currency `currencyCode`; the server is fixed to GOOGLE. The
	/// receipt and signature are added only when non-empty, so a call with the defaults still
	/// records the purchase, just without validation data.
	/// </summary>
	public void SetTransaction(string name = "",int amount = 0, string currencyCode = "", int cost = 0, string transactionID = "", string transactionReceipt = "", string signature = ""){
		// This is the gate every recorder uses: with AllowTrack false or inside the editor, the
		// method returns before building anything or reading PlayerData.
		if (!GameSetting.Instance.AllowTrack || Application.isEditor)
			return;
		Transaction trans = new Transaction(name, "PURCHASE", new Product().AddItem("Diamonds","Premium Currency",amount), new Product().SetRealCurrency(currencyCode, cost)).SetServer("GOOGLE");
        if (!String.IsNullOrEmpty(signature))
        {
            trans.AddParam("transactionReceiptSignature", signature);
        }
        // These lines attach a snapshot of player progress and balances, read from
        // PlayerData.Current at call time. Call this after the purchase has been applied if the
        // balances should already include it. PlayerData.Current must be set, or these reads
        // throw.
        trans.AddParam("levelInt", PlayerData.Current.Level);
        trans.AddParam("catsOwned", PlayerData.Current.totalcats);
        trans.AddParam("fishLeft", PlayerData.Current.fish);
        trans.AddParam("coinLeft", PlayerData.Current.coin);
        trans.AddParam("diamondLeft", PlayerData.Current.diamond);
        trans.AddParam("totalWins", PlayerData.Current.TotalWins);
        trans.AddParam("totalLosses", PlayerData.Current.TotalLoss);
        trans.AddParam("totalHalfWins", PlayerData.Current.TotalHalfWins);
        if (!String.IsNullOrEmpty(transactionReceipt))
        {
            trans.SetReceipt(transactionReceipt);
        }
        DDNA.Instance.RecordEvent(trans);
	}

    /// <summary>
    /// Builds the tutorialStep string from s. A value of -1 sends "TUT_" plus info and leaves step
    /// alone; 0 advances step by one; any other value sets step to s. Example with step at 3: s=0
    /// and info "a" gives step 4 and "TUT_4a"; s=7 and info "" gives step 7 and "TUT_7"; s=-1 and
    /// info "END" gives "TUT_END" with step still 3.
    /// </summary>
    public void SetTutorialEvent(string info = "", int s = 0)
    {
        // The guard comes before the step update. With tracking off or in the editor the counter
        // does not advance, so later automatic steps continue from the last tracked value.
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        string stepStr = string.Empty;
        if (s == -1)
        {
            stepStr = "TUT_" + info;
        }
        else
        {
            if (s != 0)
            {
                step = s;
            }
            else
            {
                step++;
            }
			stepStr = "TUT_" + step + info;
        }
        // Only the composed string is sent. The numeric step is not a separate parameter, so the
        // reported value must carry everything needed to tell the steps apart.
        GameEvent mGameEvent = new GameEvent("fc_tutorial").AddParam("tutorialStep", stepStr);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetLevelUpEvent(int level)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_levelUp").AddParam("levelInt", level);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// Each key/value pair from data.ToDictionary becomes one event parameter under the same name.
    /// The event's fields are therefore whatever that dictionary holds, and an empty dictionary
    /// sends a bare fc_match3GameEnd.
    /// </summary>
    public void SetMathThreeGameEndEvent(InGameAnalyticsProp data)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;

        IDictionary<string, object> dictData = data.ToDictionary();
        GameEvent mGameEvent = new GameEvent("fc_match3GameEnd");
        foreach (KeyValuePair<string, object> kvp in dictData)
        {
            mGameEvent.AddParam(kvp.Key, kvp.Value);
        }
        DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetReloadMissionEvent(string type, string source)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        // type and source are sent unchanged as typeOfReload and sourceOfReload; nothing is
        // validated here.
        GameEvent mGameEvent = new GameEvent("fc_reloadMission").AddParam("typeOfReload",type).AddParam("sourceOfReload",source);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// Every value, including level and coinBalance, comes from the caller. Unlike
    /// SetExtendGardenEvent or SetDiamondUseEvent, nothing here is read from PlayerData.
    /// </summary>
    public void SetCoinPurchasedEvent(string type, int level, string source, string gardenName, int coinBalance)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_coinPurchase").AddParam("coinPurchaseType", type).AddParam("levelInt", level).AddParam("coinPurchaseSource", source).AddParam("gardenName", gardenName).AddParam("coinBalance", coinBalance);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetInAppPurchasedEvent(string type, int level, string source, string gardenName, string powerUpName)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        // powerUpName is sent as puName, the same parameter name SetDiamondUseEvent uses, so both
        // events report the power-up under one field.
        GameEvent mGameEvent = new GameEvent("fc_inAppPurchase").AddParam("typeOfIAP", type).AddParam("levelInt", level).AddParam("sourceIAP", source).AddParam("gardenName", gardenName).AddParam("puName", powerUpName);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetClothesShopPurchasedEvent(string name, int level, int coinCost, int diamondCost, int coinBalance, int diamondBalance)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        // Costs and balances are caller-supplied and recorded side by side. Whether the balances
        // are taken before or after the purchase depends on the caller.
        GameEvent mGameEvent = new GameEvent("fc_clothesShopPurchase").AddParam("shopItemName", name).AddParam("levelInt", level).AddParam("coinCost", coinCost).AddParam("diamondCost", diamondCost).AddParam("coinBalance", coinBalance).AddParam("diamondBalance", diamondBalance);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetRewardAdsPlayEvent(string source)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_rewardedAds").AddParam("rewardedAdsSource", source);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetAlbumTapEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_albumTap");
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetSharePhotoEvent(string action)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_sharePhoto").AddParam("sharePhotoAction", action);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetTakePhotoEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_takePhoto");
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetExtendGardenEvent(string gardenName)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        // Unlike most level-carrying recorders, this one reads the level from PlayerData.Current
        // at call time instead of taking it as a parameter.
        GameEvent mGameEvent = new GameEvent("fc_extendGarden").AddParam("gardenName", gardenName).AddParam("levelInt", PlayerData.Current.Level);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetNotificationEvent(bool action)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        // The bool is passed straight to AddParam, so notificationAction holds true or false
        // rather than a text label.
        GameEvent mGameEvent = new GameEvent("fc_notification").AddParam("notificationAction", action);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// number, diamondBalance, source and gardenName come from the caller, but levelInt is read
    /// from PlayerData.Current. puName defaults to "NONE" for spends not tied to a power-up.
    /// </summary>
    public void SetDiamondUseEvent(int number, int diamondBalance, string source, string gardenName, string puName = "NONE")
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_diamondUsed").AddParam("diamondUsedNumber", number).AddParam("levelInt", PlayerData.Current.Level).AddParam("diamondUsedSource", source).AddParam("gardenName", gardenName).AddParam("puName", puName).AddParam("diamondBalance", diamondBalance);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// The seven recorders from here through SetLoseUseEvent differ only in event name. Each sends
    /// the given map id as match3MapID.
    /// </summary>
    public void SetCatPawUseEvent(string mapId)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_catPaw").AddParam("match3MapID", mapId);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetCatGallopUseEvent(string mapId)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_catGallop").AddParam("match3MapID", mapId);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetCatAngelUseEvent(string mapId)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_catAngel").AddParam("match3MapID", mapId);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetMoreTurnUseEvent(string mapId)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_moreTurn").AddParam("match3MapID", mapId);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetFullWinUseEvent(string mapId)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_fullWin").AddParam("match3MapID", mapId);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetHalfWinUseEvent(string mapId)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_halfWin").AddParam("match3MapID", mapId);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetLoseUseEvent(string mapId)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_lose").AddParam("match3MapID", mapId);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// Unlike most recorders, the whole body here is wrapped in a catch-all, including the
    /// GameSetting lookup. Any exception while checking the setting or recording is discarded and
    /// never reaches the caller.
    /// </summary>
    public void SetSignUpEvent(string context)
    {
        try
        {
            if (!GameSetting.Instance.AllowTrack || Application.isEditor)
                return;
            GameEvent mGameEvent = new GameEvent("fc_facebookSignUp").AddParam("facebookSignUpContext", context);
			DDNA.Instance.RecordEvent(mGameEvent);
        }
        catch
        {

        }
    }

    public void SetCoinUseEvent(int number, int coinBalance, string items, string context, string gardenName)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        // items is reported under shopItemName, the same field the clothes-shop and unbox events
        // use for item names.
        GameEvent mGameEvent = new GameEvent("fc_coinUse").AddParam("coinUsedNumber", number).AddParam("shopItemName", items).AddParam("coinUsedContext", context).AddParam("gardenName", gardenName).AddParam("CoinBalance", coinBalance);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// Same catch-all wrapping as SetSignUpEvent, so a failure in the lookup or the SDK call is
    /// swallowed.
    /// </summary>
    public void SetGetSocialEvent(string eventType)
    {
        try
        {
            if (!GameSetting.Instance.AllowTrack || Application.isEditor)
                return;
            GameEvent mGameEvent = new GameEvent("fc_getSocialEvent").AddParam("getSocialEventType", eventType);
			DDNA.Instance.RecordEvent(mGameEvent);
        }
        catch
        {

        }
    }

    public void SetUnboxEvent(string type, string itemName, int coinBalance, int diamondBalance)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_unbox").AddParam("unboxType", type).AddParam("shopItemName", itemName).AddParam("coinBalance", coinBalance).AddParam("diamondBalance", diamondBalance);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// Reports the time since startTime as one session slice, then makes the end time the new
    /// start. Example: startTime 1000 and a clock of 1300 send start 1000, end 1300 and duration
    /// 300, and move startTime to 1300, so a call at 1450 then reports 150. With tracking off,
    /// neither the counter nor startTime changes, so the next tracked call covers the whole gap.
    /// </summary>
    public void SetSessionAcount(string notifyType = "None", string notifyString = "None")
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        int endTime = GameUtils.getCurrentTimeSecond();
        int duration = endTime - this.startTime;
        // The counter lives on PlayerData.Current and is incremented before it is sent. A counter
        // starting at 0 therefore reports 1 on its first tracked call.
        PlayerData.Current.sessionCounter++;
        GameEvent mGameEvent = new GameEvent("fc_sessionAccount").AddParam("sessionAccountStartTime", this.startTime).AddParam("sessionAccountEndTime", endTime).AddParam("sessionAccountDuration", duration).AddParam("sessionAccountSessionCount", PlayerData.Current.sessionCounter);
		DDNA.Instance.RecordEvent(mGameEvent);
        // Moving the start forward only after recording keeps the sent start time equal to the
        // previous value.
        this.startTime = endTime;
    }

    public void SetShopTapEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        // Separate from SendNewShopTab: this event carries only the player's level, taken from
        // PlayerData.Current, with no tab information.
        GameEvent mGameEvent = new GameEvent("fc_shopTap").AddParam("levelInt", PlayerData.Current.Level);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetFeatureShopShowEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_featureShopShow").AddParam("levelInt", PlayerData.Current.Level);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// The recorded name is fc_hatShopShow, not a head-based name. Likewise SetWingShopShowEvent
    /// records fc_backShopShow, so look up these two events under those names.
    /// </summary>
    public void SetHeadShopShowEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_hatShopShow").AddParam("levelInt", PlayerData.Current.Level);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetFaceShopShowEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_faceShopShow").AddParam("levelInt", PlayerData.Current.Level);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetNeckShopShowEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_neckShopShow").AddParam("levelInt", PlayerData.Current.Level);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetWingShopShowEvent()
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_backShopShow").AddParam("levelInt", PlayerData.Current.Level);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetItemPreviewEvent(string shopItemName)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_itemPreview").AddParam("shopItemName", shopItemName).AddParam("levelInt", PlayerData.Current.Level);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetFailedLoadPlayerDataEvent(string recoveryMethod)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        // recoveryMethod is sent as given; this method adds no level or balance data.
        GameEvent mGameEvent = new GameEvent("fc_dataRecovery").AddParam("recoveryMethod", recoveryMethod);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetAskFriendsEvent(string range, int userLevel)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        // The level here is caller-supplied rather than read from PlayerData, as in the other
        // social and cat-book recorders below.
        GameEvent mGameEvent = new GameEvent("fc_sendRequest").AddParam("rangeOfFriends", range).AddParam("levelInt", userLevel);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetSendFishEvent(int userLevel)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_giveFish").AddParam("levelInt", userLevel);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetTapCatDetailEvent(int userLevel, string catName)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_tapCatDetail").AddParam("levelInt", userLevel).AddParam("catName", catName);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetTapCatBook(int userLevel)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_tapCatBook").AddParam("levelInt", userLevel);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetUserRatingEvent(int userLevel, string ratingContext, string ratingResult)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_userRating").AddParam("levelInt", userLevel).AddParam("ratingContext", ratingContext).AddParam("ratingResult", ratingResult);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetClaimFishEvent(int userLevel)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_receiveFish").AddParam("levelInt", userLevel);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetTapMailEvent(int userLevel)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_tapMail").AddParam("levelInt", userLevel);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetBuyOnCatShop(string nameOfCat)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_buyCats").AddParam("catName", nameOfCat);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetBuyOnToyShop(string nameOfToy)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_buyToys").AddParam("nameOfToy", nameOfToy);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetBuyOnGiftShop(string nameOfBox)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_buyBox").AddParam("nameOfBox", nameOfBox);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// Shares the event name fc_claimMission with SetMissionEvents, but prefixes the id with
    /// XMAS_MISSION_ and sends the level as the integer levelInt. Example: missionID 3 and
    /// levelClaim 5 give simulationMissionID "XMAS_MISSION_3" and levelInt 5.
    /// </summary>
    public void SetMissionEventSpecial(int missionID, int levelClaim, int timePlay, float percentGetExp)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_claimMission").AddParam("simulationMissionID", "XMAS_MISSION_" + missionID).AddParam("levelInt", levelClaim).AddParam("timeCompleteSinceAppear", timePlay).AddParam("percentExpOfUserLevel", percentGetExp);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// Example: missionID 3 and levelClaim 5 send simulationMissionID "MISSION_3" and the string
    /// levelOfUser "LEVEL_5". timePlay and percentGetExp are passed through as given, the latter as
    /// a float.
    /// </summary>
    public void SetMissionEvents(int missionID, int levelClaim, int timePlay, float percentGetExp)
    {
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_claimMission").AddParam("simulationMissionID", "MISSION_" + missionID).AddParam("levelOfUser", "LEVEL_" + levelClaim).AddParam("timeCompleteSinceAppear", timePlay).AddParam("percentExpOfUserLevel", percentGetExp);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetStickerEvent(string stickerName){
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_stickerClick").AddParam("nameOfSticker", stickerName);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// userDiamonds/userCoins and coinBalance/diamondBalance are separate caller-supplied values
    /// recorded side by side. Nothing here derives one pair from the other.
    /// </summary>
    public void SetBuyOfferEvents(int userLevel, int userDiamonds, int userCoins, string offerName, int coinBalance, int diamondBalance){
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_timeLimitedOffer").AddParam("levelInt", userLevel).AddParam("currentDiamonds", userDiamonds).AddParam("currentCoins", userCoins).AddParam("offerName", offerName).AddParam("coinBalance", coinBalance).AddParam("diamondBalance", diamondBalance);
		DDNA.Instance.RecordEvent(mGameEvent);
    }
	
	/// <summary>
	/// This method and SetDoubleRewardEvent use the same AllowTrack and editor check as the other
	/// recorders.
	/// </summary>
	public void SetOfferConversionEvents(string offerName){
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_offerConversion").AddParam("offerName", offerName);
		DDNA.Instance.RecordEvent(mGameEvent);
    }
	
	public void SetDoubleRewardEvent(string rewardType){
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_doubleRewardByAds").AddParam("rewardType", rewardType);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    public void SetECardEvent(int cardNumber){
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        // cardNumber is sent as an integer under cardNumber with no other context.
        GameEvent mGameEvent = new GameEvent("fc_eCardSent").AddParam("cardNumber", cardNumber);
		DDNA.Instance.RecordEvent(mGameEvent);
    }

    /// <summary>
    /// Checks once per stored "OnLaunch" flag, and only after the first simulation tutorial has
    /// been shown. Because PlayerPrefs persist between runs, later launches skip this. The flag is
    /// set as soon as CheckUpdate is called, before any reply arrives, and even when the SDK has
    /// not started and CheckUpdate does nothing.
    /// </summary>
    public void CheckUpdateOnLauch() {
        if (PlayerPrefs.GetInt("OnLaunch", 0) == 0 && PlayerData.Current.HaveShowFirstTimesSimulationTutorial) {
			CheckUpdate("checkForNewAnnouncementOnGameLaunch");
			PlayerPrefs.SetInt("OnLaunch", 1);
		}
	}

	/// <summary>
	/// Runs on every resume once the first simulation tutorial has been shown, with no once-only
	/// flag. Each resume may therefore show the announcement popup again if the engagement returns
	/// one.
	/// </summary>
	public void CheckUpdateOnResume() {
		if(PlayerData.Current.HaveShowFirstTimesSimulationTutorial){
			CheckUpdate("checkForNewAnnouncementOnGameResume");
		}
	}

	/// <summary>
	/// Sends an engagement at decisionPoint with Application.version as clientVersion. The update
	/// popup is shown only when heading, message and parameters.announcementType are all present.
	/// Nothing happens if the SDK has not started, and the reply is handled later in the callback,
	/// after this method has returned.
	/// </summary>
	private void CheckUpdate(string decisionPoint) {
		if(DDNA.Instance.HasStarted){
			Engagement mEngagement = new Engagement(decisionPoint).AddParam("clientVersion", Application.version);
			DDNA.Instance.RequestEngagement(mEngagement, delegate(Dictionary<string, object> response) {
				try{
					object tempHeading, tempMessage, tempAnnouncementType, tempURLString;
					response.TryGetValue("heading", out tempHeading);
					response.TryGetValue("message", out tempMessage);
					// A response without a parameters entry throws on this indexer or on the
					// following lookup. The catch below discards the exception, so no popup
					// appears in that case.
					Dictionary<string, object> parameters = response["parameters"] as Dictionary<string, object>;
					parameters.TryGetValue("announcementType", out tempAnnouncementType);
					parameters.TryGetValue("url", out tempURLString);
					if(tempHeading != null && tempMessage != null && tempAnnouncementType != null){
						CheckUpdateAvailable.Instance.ShowUpdatePopUp(tempHeading.ToString(), tempMessage.ToString(), tempAnnouncementType.ToString(), tempURLString.ToString());
					}
				}catch(Exception){
					
				}
			});
		}
	}

	/// <summary>
	/// Asks the engagement at decisionPoint for a switch-game notice. The notice is shown through
	/// AppManager only when the reply is not cached, contains parameters.url, and the simulation
	/// scene is active at the moment the callback runs.
	/// </summary>
	public void EngageTransferData(string decisionPoint) {
		if(DDNA.Instance.HasStarted){
			Engagement mEngagement = new Engagement(decisionPoint);
			DDNA.Instance.RequestEngagement(mEngagement, delegate(Dictionary<string, object> respone) {
                if (respone != null) {
                    object tempIsCachedReponse;
					respone.TryGetValue("isCachedResponse", out tempIsCachedReponse);
					if(tempIsCachedReponse != null){
						return;// Not allow to engage when there is no new config.
					}
					object tempParamRespone;
					object tempHeading, tempMessage, tempURL;
					respone.TryGetValue("heading", out tempHeading);
					respone.TryGetValue("message", out tempMessage);
                    // heading and message are read before parameters but used only if a url is
                    // found. Missing ones become empty strings, so a url alone is enough to show
                    // the notice.
                    respone.TryGetValue("parameters", out tempParamRespone);
                    if (tempParamRespone != null) {
                        Dictionary<string, object> parameters = (Dictionary<string, object>)tempParamRespone;
                        parameters.TryGetValue("url", out tempURL);
						if(tempURL != null && GameUtils.IsInSimulationScene()){
							string heading = string.Empty;
							string message = string.Empty;
							if(tempHeading != null){
								heading = tempHeading.ToString();
							}
							if(tempMessage != null){
								message = tempMessage.ToString();
							}
							// StartCoroutine runs on this AnalyticManager, so the notice coroutine
							// stops if this object is destroyed or its GameObject is deactivated.
							StartCoroutine(AppManager.Instance.ShowSwitchGameNotice(heading, message, tempURL.ToString()));
						}
                    }
                }
            });
		}
	}

	/// <summary>
	/// Sends ab_unbox=ORIGINAL with the request. The reward gift data switches to
	/// GameModel.DataPathB only when the returned ab_unbox, trimmed, equals "B_OPTION" exactly. Any
	/// other value, a missing key, missing parameters or a null reply leaves the loaded data
	/// unchanged.
	/// </summary>
	public void EngageUnboxGiftABTesting() {
		if(DDNA.Instance.HasStarted){
			string decisionPoint = "UnboxDecisionPoint";
			string abKey = "ab_unbox";
			string defaultValue = "ORIGINAL";
			Engagement mEngagement = new Engagement(decisionPoint).AddParam(abKey, defaultValue);
			DDNA.Instance.RequestEngagement(mEngagement, delegate(Dictionary<string, object> respone) {
            	if (respone != null) {
                    object tempParamRespone;
                    respone.TryGetValue("parameters", out tempParamRespone);
                    if (tempParamRespone != null) {
                        Dictionary<string, object> parameters = (Dictionary<string, object>)tempParamRespone;
                        object tempStatus;
                        parameters.TryGetValue(abKey, out tempStatus);
                        // string.Equals here is ordinal and case-sensitive: " B_OPTION " matches
                        // after Trim, but "b_option" does not.
                        if(tempStatus != null && string.Equals(tempStatus.ToString().Trim(), "B_OPTION")) {
							GameModel.Instance.LoadRewardGift(GameModel.Instance.DataPathB);
						}
                    }
                } else {
                }
			});
		}
	}

	/// <summary>
	/// Same reply handling, keyed by ab_shopConfig. Nothing is loaded unless the trimmed value is
	/// "B_OPTION".
	/// </summary>
	public void EngageShopItemABTesting() {
		if(DDNA.Instance.HasStarted){
			string decisionPoint = "ShopConfigChangedDecisionPoint";
			Engagement mEngagement = new Engagement(decisionPoint);
			DDNA.Instance.RequestEngagement(mEngagement, delegate(Dictionary<string, object> respone) {
            	if (respone != null) {
                    object tempParamRespone;
                    respone.TryGetValue("parameters", out tempParamRespone);
                    if (tempParamRespone != null) {
                        Dictionary<string, object> parameters = (Dictionary<string, object>)tempParamRespone;
                        object tempStatus;
                        parameters.TryGetValue("ab_shopConfig", out tempStatus);
                        if(tempStatus != null && string.Equals(tempStatus.ToString().Trim(), "B_OPTION")) {
							// Shop items reload from DataPathB, and then the featured shop reloads
							// from DataPathA with false. EngageFeatureShopABTesting instead passes
							// DataPathB with true, so the two tests load the featured shop
							// differently.
							GameModel.Instance.LoadShopItemConfig(GameModel.Instance.DataPathB);
							GameModel.Instance.LoadFeaturedShopConfig(GameModel.Instance.DataPathA, false);							
						}
                    }
                } else {
                }
			});
		}
	}

	/// <summary>
	/// Keyed by ab_featureshop. On "B_OPTION" the featured shop reloads from DataPathB with true;
	/// any other outcome keeps the current configuration.
	/// </summary>
	public void EngageFeatureShopABTesting() {
		if(DDNA.Instance.HasStarted){
			string decisionPoint = "FeatureShopDecisionPoint";
			Engagement mEngagement = new Engagement(decisionPoint);
			DDNA.Instance.RequestEngagement(mEngagement, delegate(Dictionary<string, object> respone) {
            	if (respone != null) {
                    object tempParamRespone;
                    respone.TryGetValue("parameters", out tempParamRespone);
                    if (tempParamRespone != null) {
                        Dictionary<string, object> parameters = (Dictionary<string, object>)tempParamRespone;
                        object tempStatus;
                        parameters.TryGetValue("ab_featureshop", out tempStatus);
                        if(tempStatus != null && string.Equals(tempStatus.ToString().Trim(), "B_OPTION")) {
							GameModel.Instance.LoadFeaturedShopConfig(GameModel.Instance.DataPathB, true);
						}
                    }
                } else {
                }
			});
		}
	}

	/// <summary>
	/// Keyed by ab_catGiftRate. On "B_OPTION" cat gift rates reload from DataPathB; any other
	/// outcome keeps what is already loaded.
	/// </summary>
	public void EngageCatGiftRateABTesting() {
		if(DDNA.Instance.HasStarted){
			string decisionPoint = "CatGiftRateDecisionPoint";
			Engagement mEngagement = new Engagement(decisionPoint);
			DDNA.Instance.RequestEngagement(mEngagement, delegate(Dictionary<string, object> respone) {
            	if (respone != null) {
                    object tempParamRespone;
                    respone.TryGetValue("parameters", out tempParamRespone);
                    if (tempParamRespone != null) {
                        Dictionary<string, object> parameters = (Dictionary<string, object>)tempParamRespone;
                        object tempStatus;
                        parameters.TryGetValue("ab_catGiftRate", out tempStatus);
                        if(tempStatus != null && string.Equals(tempStatus.ToString().Trim(), "B_OPTION")) {
							GameModel.Instance.loadCatGiftRate(GameModel.Instance.DataPathB);
						}
                    }
                } else {
                }
			});
		}
	}

	/// <summary>
	/// Stores the result in the PlayerPrefs key Level2UserUnbox instead of loading data. It writes
	/// 1 when ab_unbox is "B_OPTION" and 0 when the reply or its parameters are missing. When
	/// parameters exist with another value, the key is left untouched, so an earlier 1 survives
	/// that case.
	/// </summary>
	public void EngageLevel2UserABTesting() {
		if(DDNA.Instance.HasStarted){
			string decisionPoint = "Level2UserUnboxDecisionPoint";
			Engagement mEngagement = new Engagement(decisionPoint);
			DDNA.Instance.RequestEngagement(mEngagement, delegate(Dictionary<string, object> respone) {
            	if (respone != null) {
                    object tempParamRespone;
                    respone.TryGetValue("parameters", out tempParamRespone);
                    if (tempParamRespone != null) {
                        Dictionary<string, object> parameters = (Dictionary<string, object>)tempParamRespone;
                        object tempStatus;
                        parameters.TryGetValue("ab_unbox", out tempStatus);
                        if(tempStatus != null && string.Equals(tempStatus.ToString().Trim(), "B_OPTION")) {
							PlayerPrefs.SetInt("Level2UserUnbox", 1);
						}
                    } else {
						PlayerPrefs.SetInt("Level2UserUnbox", 0);
                    }
                } else {
					PlayerPrefs.SetInt("Level2UserUnbox", 0);
                }
			});
		}
	}

	/// <summary>
	/// Forwards to the offer manager created in InitDDNA. dialog and justUnlockGardenName pass
	/// through unchanged, with defaults of null and empty string.
	/// </summary>
	public void EngageOffer(string decisionPoint, DialogDDNAOffer dialog = null, string justUnlockGardenName = "") {
		_offerManager.EngageOffer(decisionPoint, dialog, justUnlockGardenName);
	}

	public void CheckCurrentOffer() {
		_offerManager.CheckCurrentOffer();
	}

	/// <summary>
	/// Returns the offer manager's answer as is; this class adds no caching or checks.
	/// </summary>
	public bool IsLocalOffer(string decisionPoint) {
		return _offerManager.IsLocalOffer(decisionPoint);
	}

	/// <summary>
	/// Sends the tab's enum name under tabOfShop, so ShopTap.WING arrives as "WING".
	/// </summary>
	public void SendNewShopTab(ShopTap shopTap){
        if (!GameSetting.Instance.AllowTrack || Application.isEditor)
            return;
        GameEvent mGameEvent = new GameEvent("fc_newShopTap").AddParam("tabOfShop", shopTap.ToString());
		DDNA.Instance.RecordEvent(mGameEvent);
    }

	public void SendTryClothes(string itemName){
		if (!GameSetting.Instance.AllowTrack || Application.isEditor)
			return;
		GameEvent mGameEvent = new GameEvent("fc_tryClothes").AddParam("shopItemName", itemName);
		DDNA.Instance.RecordEvent(mGameEvent);
	}

	public void SendBuyClothes(string ItemName){
		if (!GameSetting.Instance.AllowTrack || Application.isEditor)
			return;
		GameEvent mGameEvent = new GameEvent("fc_buyClothes").AddParam("shopItemName", ItemName);
		DDNA.Instance.RecordEvent(mGameEvent);
	}

	/// <summary>
	/// The totals and both balances are recorded exactly as passed; none is read from PlayerData.
	/// </summary>
	public void SendReceiptCash(int TotalCoin, int TotalDiamond, int cointBalance, int diamondBalance){
		if (!GameSetting.Instance.AllowTrack || Application.isEditor)
			return;
		GameEvent mGameEvent = new GameEvent("fc_receipt").AddParam("totalCoin", TotalCoin).AddParam("totalDiamond", TotalDiamond).AddParam("coinBalance", cointBalance).AddParam("diamondBalance", diamondBalance);
		DDNA.Instance.RecordEvent(mGameEvent);
	}

	/// <summary>
	/// The friend-feature events from here to the end use the fd_ prefix instead of fc_. They send
	/// levelOfUser as an integer, not the "LEVEL_" string used by SetMissionEvents.
	/// </summary>
	public void SetAddFriendEvent(int levelOfUser, int levelOfFriend, string addFriendSource = "NONE"){
		if (!GameSetting.Instance.AllowTrack || Application.isEditor)
			return;
		GameEvent mGameEvent = new GameEvent("fd_addFriend").AddParam("levelOfUser", levelOfUser).AddParam("levelOfFriend", levelOfFriend).AddParam("addFriendSource", addFriendSource);
		DDNA.Instance.RecordEvent(mGameEvent);
	}

	/// <summary>
	/// visitSource defaults to "NONE" like addFriendSource, so callers that omit it still send a
	/// value.
	/// </summary>
	public void SetVisitHouseEvent(int levelOfUser, int levelOfHouseOwner, string visitSource = "NONE"){
		if (!GameSetting.Instance.AllowTrack || Application.isEditor)
			return;
		GameEvent mGameEvent = new GameEvent("fd_visitHouse").AddParam("levelOfUser", levelOfUser).AddParam("levelOfHouseOwner", levelOfHouseOwner).AddParam("visitSource", visitSource);
		DDNA.Instance.RecordEvent(mGameEvent);
	}

	/// <summary>
	/// All four values come from the caller; the reward counts and visit totals are not computed
	/// here.
	/// </summary>
	public void SetClaimWeeklyRewardEvent(int levelOfUser, int numberOfGiftEarn, int totalVisitScore, int totalVisitor){
		if (!GameSetting.Instance.AllowTrack || Application.isEditor)
			return;
		GameEvent mGameEvent = new GameEvent("fd_claimWeeklyReward").AddParam("levelOfUser", levelOfUser).AddParam("numberOfGiftEarn", numberOfGiftEarn).AddParam("totalVisitScore", totalVisitScore).AddParam("totalVisitor", totalVisitor);
		DDNA.Instance.RecordEvent(mGameEvent);
	}

	public void SetUnfriendEvent(int levelOfUser, int levelOfFriend){
		if (!GameSetting.Instance.AllowTrack || Application.isEditor)
			return;
		GameEvent mGameEvent = new GameEvent("fd_unfriend").AddParam("levelOfUser", levelOfUser).AddParam("levelOfFriend", levelOfFriend);
		DDNA.Instance.RecordEvent(mGameEvent);
	}

	public void SetInviteFriendEvent(int levelOfUser, string inviteChannel){
		if (!GameSetting.Instance.AllowTrack || Application.isEditor)
			return;
		// inviteChannel is sent as given; the level is the caller's integer, not read from
		// PlayerData.
		GameEvent mGameEvent = new GameEvent("fd_inviteFriend").AddParam("levelOfUser", levelOfUser).AddParam("inviteChannel", inviteChannel);
		DDNA.Instance.RecordEvent(mGameEvent);
	}
}
