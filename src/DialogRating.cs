/*
 * Asks the player to rate the game and decides when to make the offer. PlayerPrefs flags record
 * whether the player has rated or refused for good. While neither flag is set, CheckRattingAtLevel
 * returns the first level milestone (3, then 5) that has been reached and whose offer flag is
 * still 0. ShowRateDialogAtLevel then opens the dialog for that milestone after half a second.
 * Each button closes the dialog and logs the choice with RecordContext; Never and Rate also set
 * their permanent flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogRating : Dialog
{
    public const string RECORD_HAVE_RATED_GAME = "record_have_rated_game";
    public const string RECORD_USER_REFUSE_TO_SEE_RATE = "record_user_refuse_to_see_rate";
    public const string RECORD_OFFER_RATE_AT_FIFTH_CAT = "record_rate_fifth_cat";
    public const string RECORD_OFFER_RATE_AT_FIRST_GARDEN = "record_rate_first_garden";
    public const string RECORD_OFFER_RATE_AT_SECOND_GARDEN = "record_rate_second_garden";
    public const string RECORD_OFFER_RATE_AT_NEXT_LEGENDARY_CAT = "record_rate_next_legendary_cat";
    public const string RECORD_OFFER_RATE_AT_LEVEL_3 = "record_rate_level_3";
    public const string RECORD_OFFER_RATE_AT_LEVEL_5 = "record_rate_level_5";

    /// <summary>
    /// Context sent with every rating analytics event; it stays empty unless the opener sets it.
    /// </summary>
    public string RecordContext = string.Empty;

    protected override void Init()
    {
        base.Init();

        //Title text
        Text tempText = AppManager.SafeGetChildComponent<Text>(transform, 1, 0);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_PREFAB_RATING_TITLE);

        //Description text
        tempText = AppManager.SafeGetChildComponent<Text>(transform, 2);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_PREFAB_RATING_DESC);

        //Not now button text
        tempText = AppManager.SafeGetChildComponent<Text>(transform, 4, 0);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW);

        //Never button text
        tempText = AppManager.SafeGetChildComponent<Text>(transform, 5, 0);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_DIALOG_NEVER);

        //Rate button text
        tempText = AppManager.SafeGetChildComponent<Text>(transform, 6, 0);
        tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_PREFAB_RATING_RATE_5_STARS);
    }

    public static bool HaveUserFinishRatingGame()
    {
        // Missing keys read as 0, so a fresh install counts as not finished.
        return PlayerPrefs.GetInt(RECORD_HAVE_RATED_GAME) == 1 || PlayerPrefs.GetInt(RECORD_USER_REFUSE_TO_SEE_RATE) == 1;
    }

    /// <summary>
    /// Returns 3, 5 or 0, checking the lower milestone first. Example: at level 6 with the level-3
    /// flag still 0 the result is 3; once that flag is 1 it is 5; with both flags set, or after
    /// rating or refusing, it is 0.
    /// </summary>
    public static int CheckRattingAtLevel()
    {
        if (!HaveUserFinishRatingGame())
        {
            if (PlayerData.Current.Level >= 3 && PlayerPrefs.GetInt(RECORD_OFFER_RATE_AT_LEVEL_3, 0) == 0)
            {
                return 3;
            }
            if (PlayerData.Current.Level >= 5 && PlayerPrefs.GetInt(RECORD_OFFER_RATE_AT_LEVEL_5, 0) == 0)
            {
                return 5;
            }
        }
        return 0;
    }

    /// <summary>
    /// Only 3 and 5 open the dialog, each passing its own record key to ShowRating. Any other
    /// value, including 0 from CheckRattingAtLevel, does nothing.
    /// </summary>
    public static void ShowRateDialogAtLevel(int level)
    {
        if (level == 3)
        {
            MonoSingleton<AppManager>.Instance.SafeRunAction(() =>
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
                AppManager.ShowRating(RECORD_OFFER_RATE_AT_LEVEL_3);
            }, 0.5f);
        }
        else if (level == 5)
        {
            MonoSingleton<AppManager>.Instance.SafeRunAction(() =>
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
                AppManager.ShowRating(RECORD_OFFER_RATE_AT_LEVEL_5);
            }, 0.5f);
        }
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        // Without an end action, the simulation UI is shown again after the dialog is destroyed.
        hideWithAction(() =>
        {
            destroy();
            if (mEndAction != null)
            {
                mEndAction();
            }
            else
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
            }
        });
    }

    public void OnTouchNotNow()
    {
        // OnTouchCloseButton already plays the button sound, so none of the three choice handlers
        // play it themselves.
        OnTouchCloseButton();
        Singleton<AnalyticManager>.Instance.SetUserRatingEvent(PlayerData.Current.Level, RecordContext, "NOT_NOW");
    }

    public void OnTouchNever()
    {
        OnTouchCloseButton();
        Singleton<AnalyticManager>.Instance.SetUserRatingEvent(PlayerData.Current.Level, RecordContext, "NEVER");
        // Saved at once, so the refusal survives a restart and HaveUserFinishRatingGame returns
        // true from then on.
        PlayerPrefs.SetInt(RECORD_USER_REFUSE_TO_SEE_RATE, 1);
        PlayerPrefs.Save();
    }

    public void OnTouchRate()
    {
        OnTouchCloseButton();
        Singleton<AnalyticManager>.Instance.SetUserRatingEvent(PlayerData.Current.Level, RecordContext, "RATING");
        // The rated flag is set and saved before the store page is opened.
        PlayerPrefs.SetInt(RECORD_HAVE_RATED_GAME, 1);
        PlayerPrefs.Save();
        Application.OpenURL("market://details?id=com.tornelin.fancycats.mi");
    }
}
