/*
 * Settings dialog that reads and flips the music, sound, push and tracking flags in
 * GameSetting.Instance and mirrors each one in a checkmark object. It also shows the current
 * language and nickname and links to credits, feedback mail, language selection, nickname change,
 * data transfer and a restore alert. Init only sets labels; the checkmarks are set by Refresh.
 * Most navigation hides the dialog, destroys it inside the hide callback, and then opens the next
 * screen.
 */
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class DialogOptionBehaviour : Dialog
{
    /// <summary>
    /// Address opened by OnTermAndConditionsClick.
    /// </summary>
    private const string CONDITION_URL = "";

    public GameObject musicCheck;
    public GameObject sfxCheck;
    public GameObject notificationCheck;
    public GameObject analyticCheck;
    public Button btnTransferData;
    public Text txtNickname;
    /// <summary>
    /// When set, the back key closes webView instead of the dialog.
    /// </summary>
    public bool isShowWebView;
    public WebviewSigninC4 webView;

    protected override void Init()
    {
        base.Init();
        Text titleText = AppManager.SafeGetChildComponent<Text>(transform, 1, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_PREFAB_OPTION_TITLE);

        // Every menu label after the title lives under child 3, addressed as row index then label
        // index.
        Transform MenuHolder = transform.GetChild(3);

        titleText = AppManager.SafeGetChildComponent<Text>(MenuHolder, 0, 1);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_DIALOG_MUSIC);

        titleText = AppManager.SafeGetChildComponent<Text>(MenuHolder, 1, 1);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_DIALOG_SFX);

        titleText = AppManager.SafeGetChildComponent<Text>(MenuHolder, 2, 1);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_DIALOG_NOTIFICATION);

        titleText = AppManager.SafeGetChildComponent<Text>(MenuHolder, 3, 1);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_DIALOG_ANALYTIC);

        //Feedback
        titleText = AppManager.SafeGetChildComponent<Text > (MenuHolder, 4, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_DIALOG_FEEDBACK);
        //Credit
        titleText = AppManager.SafeGetChildComponent<Text>(MenuHolder, 5, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_DIALOG_CREDIT);
        //Language
        titleText = AppManager.SafeGetChildComponent<Text>(MenuHolder, 6, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, Singleton<GameText>.Instance.TEXT_DIALOG_OPTION_LANGUAGE);

        // The transfer-data button is always hidden when the dialog initialises.
        btnTransferData.gameObject.SetActive(false);
        // The language is shown by its native name with the first letter capitalised. Arabic text
        // goes through ArabicFixer so its letters are shaped for display, and the two Chinese
        // variants get a Traditional or Simplified prefix to tell them apart.
        string tmpLanguage = LanguageManager.Instance.CurrentlyLoadedCulture.nativeName;
        tmpLanguage = GameUtils.UppercaseFirst(tmpLanguage);
        string tmpLanguageCode = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
        if (tmpLanguageCode == "ar")
        {
            tmpLanguage = ArabicFixer.Fix(tmpLanguage);
        }
        else if (tmpLanguageCode == "zh-CHT")
        {
            tmpLanguage = "繁體" + tmpLanguage;
        }
        else if (tmpLanguageCode == "zh-CHS")
        {
            tmpLanguage = "简体" + tmpLanguage;
        }
        titleText = AppManager.SafeGetChildComponent<Text>(MenuHolder, 6, 1, 0);
        titleText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        AppManager.SafeSetText(titleText, tmpLanguage);
        //get nickname
        txtNickname.text = PlayerPrefs.GetString("FBName", Singleton<GameText>.Instance.TEXT_DEFAULT_NICKNAME);
        if(string.IsNullOrEmpty(txtNickname.text))
        {
            txtNickname.text = Singleton<GameText>.Instance.TEXT_DEFAULT_NICKNAME;
        }
    }
    /// <summary>
    /// Syncs every checkmark with the stored settings; call it after showing the dialog, since Init
    /// leaves the checkmarks as the prefab has them.
    /// </summary>
    public void Refresh()
    {
        musicCheck.SetActive(GameSetting.Instance.MusicEnable);
        sfxCheck.SetActive(GameSetting.Instance.SoundEnable);
        notificationCheck.SetActive(GameSetting.Instance.AllowPush);
        analyticCheck.SetActive(GameSetting.Instance.AllowTrack);
    }

    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        hideWithAction(delegate ()
       {
           destroy();

           if (mEndAction != null)
           {
               mEndAction();
           }
           else
           {
               MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
           }
       });
    }
    /// <summary>
    /// Each toggle flips the stored flag, mirrors it in the checkmark and then applies any side
    /// effect. Here that side effect is resuming or pausing the background music.
    /// </summary>
    public void OnMusicClick()
    {
        GameSetting.Instance.MusicEnable = !GameSetting.Instance.MusicEnable;
        musicCheck.SetActive(GameSetting.Instance.MusicEnable);
        if (GameSetting.Instance.MusicEnable)
        {
            Singleton<SoundController>.Instance.resumeBackgroundMusic();
        }
        else
        {
            Singleton<SoundController>.Instance.pauseBackgroundMusic();
        }
        Singleton<SoundController>.Instance.playButtonSound();
    }
    public void OnSoundClick()
    {
        GameSetting.Instance.SoundEnable = !GameSetting.Instance.SoundEnable;
        sfxCheck.SetActive(GameSetting.Instance.SoundEnable);
        Singleton<SoundController>.Instance.playButtonSound();
    }
    /// <summary>
    /// The analytics event reports the new push setting, true after enabling and false after
    /// disabling.
    /// </summary>
    public void OnNotificationClick()
    {
        GameSetting.Instance.AllowPush = !GameSetting.Instance.AllowPush;
        notificationCheck.SetActive(GameSetting.Instance.AllowPush);
        if (GameSetting.Instance.AllowPush)
        {
            Singleton<AnalyticManager>.Instance.SetNotificationEvent(true);
        }
        else
        {
            Singleton<AnalyticManager>.Instance.SetNotificationEvent(false);
        }
        Singleton<SoundController>.Instance.playButtonSound();
    }
    public void OnAnalyticClick()
    {
        GameSetting.Instance.AllowTrack = !GameSetting.Instance.AllowTrack;
        analyticCheck.SetActive(GameSetting.Instance.AllowTrack);
        Singleton<SoundController>.Instance.playButtonSound();
    }
    public void OnReportClick()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        MailHelper.SendMailFeedback();
    }
    public void OnCreditClick()
    {
        hideWithAction(delegate()
        {
            destroy();
            AppManager.ShowDialog<CreditBehaviour>("prefabs/credit/Credits");
        });
    }
    /// <summary>
    /// Behaves exactly like the close button, including mEndAction handling.
    /// </summary>
    public void OnFeedbackClick()
    {
        OnTouchCloseButton();
    }
    /// <summary>
    /// A pending mEndAction takes the place of the language selection dialog.
    /// </summary>
    public void OnShowLanguageSelectScreen()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        hideWithAction(delegate ()
        {
            destroy();
            if (mEndAction != null)
            {
                mEndAction();
            }
            else
            {
                AppManager.ShowDialog("prefabs/simulation/DialogLanguageSelection");    
            }
        });
    }
    public void OnTermAndConditionsClick()
    {
        Application.OpenURL(CONDITION_URL);
    }
    public void OnLoginC4Click()
    {
    }
    /// <summary>
    /// Shows a fixed English success alert. Both of its callbacks hide this dialog again, destroy
    /// it and restore the simulation UI.
    /// </summary>
    public void OnTouchRestoreButton()
    {
        hideWithAction(delegate()
        {
            Singleton<SoundController>.Instance.playButtonSound();
            AppManager.ShowAlert("Restore Purchase", "Restore successful!", delegate()
            {
                hideWithAction(delegate()
                {
                    Singleton<SoundController>.Instance.playButtonSound();

                    destroy();
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                });
            }, delegate()
            {
                hideWithAction(delegate()
                {
                    Singleton<SoundController>.Instance.playButtonSound();

                    destroy();
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                });
            }, string.Empty, -9999, "overlay");
        });
    }
    /// <summary>
    /// Opens the nickname dialog with the stored name and a callback that restores the simulation
    /// UI when it finishes.
    /// </summary>
    public void OnTouchChangeNickNameButton()
    {
        hideWithAction(delegate()
        {
            destroy();

            Singleton<SoundController>.Instance.playButtonSound();
            DialogChangeNickName dialog = AppManager.ShowDialog<DialogChangeNickName>("prefabs/simulation/DialogChangeNickName");
            dialog.Show(PlayerPrefs.GetString("FBName", Singleton<GameText>.Instance.TEXT_DEFAULT_NICKNAME), delegate ()
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
            }, "Okie");
        });
    }
    public void OnTouchTransferData()
    {
        hideWithAction(delegate ()
        {
            destroy();

            Singleton<SoundController>.Instance.playButtonSound();
            AppManager.ShowDialog("prefabs/simulation/DialogTransferData");
        });
    }
    /// <summary>
    /// Closes the web view while one is shown; otherwise uses the base dialog's back handling.
    /// </summary>
    public override void OnTouchBackKey()
    {
        if(isShowWebView)
        {
            webView.CloseWebView();
        }
        else
        {
            base.OnTouchBackKey();
        }
    }
}
