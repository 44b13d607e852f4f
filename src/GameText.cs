using System.Collections.Generic;
using System.Reflection;
using ArabicSupport;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// The game's texts in the current language. Each public field is loaded from the language file
/// under the key that is the field's own name (TEXT_DIALOG_OK under "TEXT_DIALOG_OK"); a list
/// field holds the '|'-separated parts of its text. Texts of right-to-left languages are fixed for
/// display as they are loaded.
/// </summary>
public class GameText : Singleton<GameText>
{
	// Each loaded text as fixed for display, to the text as written, for ConvertText.
	private readonly Dictionary<string, string> writtenTexts = new Dictionary<string, string>();

	public string BAKING_CAKES_LEFT;
	public string BUY_CONFIRM_DESC_DIAMONDS;
	public string CAMERA_PROCESSING;
	public string CATSHOP_TITLE;
	public string creditInfo;
	public string GIFTSHOP_TITLE;
	public string KEEP_COLLECTING;
	public string MISSION_TITLE;
	public string NEW_UPDATE_BUTTON_UPDATE_NOW;
	public string POWER_UP_DESC_CAT_ANGEL;
	public string POWER_UP_DESC_CAT_GALLOP;
	public string POWER_UP_DESC_CAT_PAW;
	public string POWER_UP_SHOP_BEST_CHOICE;
	public string REWARD_LEFT;
	public string TAP_ME;
	public string TEXT_ADS_NOT_AVAILABLE_DESC;
	public string TEXT_ADS_NOT_AVAILABLE_TITLE;
	public string TEXT_ALBUM_TITLE;
	public string TEXT_ALERT_APP_INSTALL_TITLE;
	public string TEXT_ALERT_FACEBOOK_APP_INSTALL;
	public string TEXT_ALERT_TWITTER_APP_INSTALL;
	public string TEXT_BUTTON_ASK_FRIENDS;
	public string TEXT_COMMON_BOX;
	public string TEXT_DAILY_REWARD_CLOSE;
	public string TEXT_DAILY_REWARD_TIME_COUNTDOWN;
	public string TEXT_DAY_DAILYREWARD;
	public string TEXT_DEFAULT_NICKNAME;
	public string TEXT_DIALOG_ANALYTIC;
	public string TEXT_DIALOG_BUY;
	public string TEXT_DIALOG_CHANGE_NICKNAME_MESSAGE;
	public string TEXT_DIALOG_CHANGE_NICKNAME_TITLE;
	public string TEXT_DIALOG_CHOOSE_LANGUAGE_DESC;
	public string TEXT_DIALOG_CREDIT;
	public string TEXT_DIALOG_EXIT_DESC;
	public string TEXT_DIALOG_EXIT_TITLE;
	public string TEXT_DIALOG_FEEDBACK;
	public string TEXT_DIALOG_FREE;
	public string TEXT_DIALOG_MUSIC;
	public string TEXT_DIALOG_NEVER;
	public string TEXT_DIALOG_NO;
	public string TEXT_DIALOG_NOTIFICATION;
	public string TEXT_DIALOG_NOT_ENOUGH_COIN_DESC;
	public string TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE;
	public string TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC;
	public string TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE;
	public string TEXT_DIALOG_NOT_NOW;
	public string TEXT_DIALOG_OK;
	public string TEXT_DIALOG_OKAY;
	public string TEXT_DIALOG_OKIE;
	public string TEXT_DIALOG_OPTION_LANGUAGE;
	public string TEXT_DIALOG_SFX;
	public string TEXT_DIALOG_STORAGE_FULL_DESC;
	public string TEXT_DIALOG_STORAGE_FULL_TITLE;
	public string TEXT_DIALOG_THANK_FOR_RATING_DES;
	public string TEXT_DIALOG_THANK_FOR_RATING_TITLE;
	public string TEXT_DIALOG_YES;
	public string TEXT_DONATE_BOX_WOW;
	public string TEXT_DONATE_BYE;
	public string TEXT_DONATE_CAT_PROMISE;
	public string TEXT_DONATE_GIFT_MAR_FRIENDS;
	public string TEXT_DOUBLE_REWARD;
	public string TEXT_DRESSING_ROOM_CANCEL;
	public string TEXT_DRESSING_ROOM_OWNED;
	public string TEXT_DRESSING_ROOM_UNDRESS;
	public string TEXT_E_CARDS;
	public string TEXT_E_CARDS_VALENTINES;
	public string TEXT_FACEBOOK_SHARE_MESSAGE;
	public string TEXT_FROZEN_BAMBOO_SALE_OFF;
	public string TEXT_GOAL_FISH_DESC;
	public string TEXT_GOAL_TITLE;
	public string TEXT_IAP_HALLOWEEN_PACK_1;
	public string TEXT_IAP_HALLOWEEN_PACK_2;
	public string TEXT_IAP_HALLOWEEN_PACK_3;
	public string TEXT_INGAME_HUD_MOVES;
	public string TEXT_LEARN_MORE;
	public string TEXT_LENGEDARY_BOX;
	public string TEXT_MERCH_COLORS_AVAILABLE;
	public string TEXT_MERCH_SIZE_AVAILABLE;
	public string TEXT_OFFER_NOT_AVAILABLE;
	public string TEXT_PREFAB_ALBUM_SAVE;
	public string TEXT_PREFAB_ALBUM_SAY_SOMETHING;
	public string TEXT_PREFAB_CLOTH_SHOP_CLOSE;
	public string TEXT_PREFAB_DAILY_REWARD_CLAIM;
	public string TEXT_PREFAB_DAILY_REWARD_TITLE;
	public string TEXT_PREFAB_EXTEND_POPULATION_DESC;
	public string TEXT_PREFAB_EXTEND_POPULATION_LATER;
	public string TEXT_PREFAB_EXTEND_POPULATION_TITLE;
	public string TEXT_PREFAB_FREE_STUFF_FACEBOOK;
	public string TEXT_PREFAB_FREE_STUFF_RATE;
	public string TEXT_PREFAB_FREE_STUFF_TITLE;
	public string TEXT_PREFAB_FREE_STUFF_TWITTER;
	public string TEXT_PREFAB_MORE_FOOD_TITLE;
	public string TEXT_PREFAB_MORE_MISSION_CONTENT_1;
	public string TEXT_PREFAB_MORE_MISSION_CONTENT_2;
	public string TEXT_PREFAB_MORE_MISSION_TITLE;
	public string TEXT_PREFAB_NO_SPACE_DESC;
	public string TEXT_PREFAB_NO_SPACE_REMOVE_CURRENT;
	public string TEXT_PREFAB_NO_SPACE_REMOVE_OLD;
	public string TEXT_PREFAB_NO_SPACE_TITLE;
	public string TEXT_PREFAB_NO_SPACE_UPGRADE_INVENTORY;
	public string TEXT_PREFAB_OPTION_TITLE;
	public string TEXT_PREFAB_OUT_OF_BATTERY_DESC1;
	public string TEXT_PREFAB_OUT_OF_BATTERY_DESC2;
	public string TEXT_PREFAB_OUT_OF_BATTERY_TITLE;
	public string TEXT_PREFAB_RATING_DESC;
	public string TEXT_PREFAB_RATING_RATE_5_STARS;
	public string TEXT_PREFAB_RATING_TITLE;
	public string TEXT_PREFAB_SHOP_TITLE;
	public string TEXT_PREFAB_STORAGE_OFFER_DESC;
	public string TEXT_PREFAB_STORAGE_OFFER_TITLE;
	public string TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_DESC;
	public string TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_TITLE;
	public string TEXT_PREFAB_THANK_YOU_DESC;
	public string TEXT_PREFAB_TUTORIAL_TAP_TO_CONTINUE;
	public string TEXT_PREFAB_UNLOCK_GARDEN_DESC;
	public string TEXT_RARE_BOX;
	public string TEXT_RETRY;
	public string TEXT_REWARD_DESC;
	public string TEXT_REWARD_FAILED_DESC;
	public string TEXT_REWARD_FAILED_TITLE;
	public string TEXT_REWARD_MISSION_DESC;
	public string TEXT_REWARD_SHARE_DESC;
	public string TEXT_REWARD_TITLE;
	public string TEXT_SCORES;
	public string TEXT_SHARE_SOCIAL_MESSAGE;
	public string TEXT_SHARE_SOCIAL_TITLE;
	public string TEXT_SHOP_THANK_YOU;
	public string TEXT_SORRY;
	public string TEXT_TITLE_MORE_COINS;
	public string TEXT_TITLE_MORE_DIAMONDS;
	public string TEXT_TRANSFER_CODE_INPUT;
	public string TEXT_TRANSFER_CODE_OUTPUT;
	public string TEXT_TRANSFER_CURRENT_GAME;
	public string TEXT_TRANSFER_DATA_TITLE;
	public string TEXT_TRANSFER_DOWN_FAILED;
	public string TEXT_TRANSFER_NEW_GAME;
	public string TEXT_TRANSFER_RESTORE;
	public string TEXT_TRANSFER_UP_FAILED;
	public string TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_DECS;
	public string TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_TITLE;
	public string TEXT_TUTORIAL_MATCH_THREE_SELECT_PILLOW;
	public string TEXT_TUTORIAL_MATCH_THREE_SELECT_POWER_UP;
	public string TEXT_TUTORIAL_MATCH_THREE_SWAP_PILLOW;
	public string TEXT_TUTORIAL_MATCH_THREE_USE_POWER_UP;
	public string TEXT_TUTORIAL_SHOW_HOW_TO_USE_CAMERA;
	public string TEXT_TWITTER_SHARE_MESSAGE;
	public string TEXT_UNBOXREWARD_LEFT;
	public string TEXT_UNBOXREWARD_POWERUP_BREAK_NAME;
	public string TEXT_UNBOXREWARD_POWERUP_CLEAR_NAME;
	public string TEXT_UNBOXREWARD_POWERUP_DESTROY_NAME;
	public string TEXT_UNBOXREWARD_TAP_TO_CONTINUE;
	public string TEXT_VISITOR_FRIEND_FRIENDS;
	public string TEXT_VISITOR_FRIEND_TITLE;
	public string TEXT_VISITOR_FRIEND_VISITORS;
	public string TEXT_WONDERLAND;
	public string TOYSHOP_TITLE;
	public string WORLD_EARTH;
	public string WORLD_SKYLAND;

	public string[] CoinShopPackNames;
	public string[] DiamondShopPackNames;
	public string[] MATCH_THREE_TUTORIAL_TEXT;
	public string[] MEOW_CLOTH_SPEECH;
	public string[] UNLOCKGARDENTITLES;

	protected override void Awake()
	{
		base.Awake();
		// The language the player picked (ButtonLanguageBehaviour keeps it under LANG_CODE) is
		// loaded again at the next start.
		string code = PlayerPrefs.GetString(GameConsts.LANG_CODE_KEY, string.Empty);
		if (code != string.Empty && code != LanguageManager.Instance.LoadedLanguage && LanguageManager.Instance.IsLanguageSupported(code))
		{
			LanguageManager.Instance.ChangeLanguage(code);
		}
		ReloadText();
	}

	/// <summary>
	/// Loads every text again from the language now loaded.
	/// </summary>
	public void ReloadText()
	{
		writtenTexts.Clear();
		foreach (FieldInfo field in typeof(GameText).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			string text = LanguageManager.Instance.GetTextValue(field.Name);
			if (field.FieldType == typeof(string[]))
			{
				string[] parts = text == null ? new string[0] : text.Split('|');
				for (int i = 0; i < parts.Length; i++)
				{
					parts[i] = Fix(parts[i]);
				}
				field.SetValue(this, parts);
			}
			else
			{
				field.SetValue(this, Fix(text));
			}
		}
	}

	/// <summary>
	/// A text of a right-to-left language laid out for display; other texts come back as they are.
	/// </summary>
	public string FixText(string text)
	{
		if (text == null || !IsRightToLeft())
		{
			return text;
		}
		return ArabicFixer.Fix(text);
	}

	/// <summary>
	/// Breaks a text of a right-to-left language into lines of at most lineLength characters, at
	/// most maxLines lines (the last one takes what is left), each laid out for display, for a Text
	/// that does not wrap by itself. Texts of other languages come back as they are, for their Text
	/// wraps them.
	/// </summary>
	public string ConvertText(string text, int lineLength, int maxLines)
	{
		if (string.IsNullOrEmpty(text) || !IsRightToLeft())
		{
			return text;
		}
		List<string> lines = new List<string>();
		string written;
		if (writtenTexts.TryGetValue(text, out written))
		{
			// A loaded text is broken as written and each line fixed.
			foreach (List<string> line in BreakLines(written.Split(' '), lineLength, maxLines))
			{
				lines.Add(FixText(string.Join(" ", line.ToArray())));
			}
		}
		else
		{
			// Any other text is taken as already fixed: its first words stand at the end.
			string[] words = text.Split(' ');
			System.Array.Reverse(words);
			foreach (List<string> line in BreakLines(words, lineLength, maxLines))
			{
				line.Reverse();
				lines.Add(string.Join(" ", line.ToArray()));
			}
		}
		return string.Join("\n", lines.ToArray());
	}

	/// <summary>
	/// Words in reading order, gathered into lines of at most lineLength characters; the last of
	/// maxLines lines takes the rest.
	/// </summary>
	private static List<List<string>> BreakLines(string[] words, int lineLength, int maxLines)
	{
		List<List<string>> lines = new List<List<string>>();
		List<string> line = null;
		int length = 0;
		foreach (string word in words)
		{
			if (line == null || (lines.Count < maxLines && length + 1 + word.Length > lineLength))
			{
				line = new List<string>();
				lines.Add(line);
				length = -1;
			}
			line.Add(word);
			length += 1 + word.Length;
		}
		return lines;
	}

	private string Fix(string text)
	{
		string fixedText = FixText(text);
		if (fixedText != null)
		{
			writtenTexts[fixedText] = text;
		}
		return fixedText;
	}

	private static bool IsRightToLeft()
	{
		SmartCultureInfo culture = LanguageManager.Instance.CurrentlyLoadedCulture;
		return culture != null && culture.isRightToLeft;
	}
}
