/*
 * Shows a captured photo in a dialog, fades it in, and lets the player discard it, save it to
 * GetSocial, or share a screenshot of the framed area to a social app. SetPicture must run before
 * the other methods, because enabling, disabling, hiding, fading and Show all use Picture. Show
 * installs the texture as a sprite on Picture. Each share button logs analytics, checks that the
 * target app is installed where needed, and then calls takeScreenShot. The capture lands in
 * mShareTexture and is written to mPathTexture before the share action runs. IsTakingScreenShot
 * blocks overlapping captures, and AppManager.mCurrentActiveDialog points at this dialog while it
 * is enabled.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using SmartLocalization;

public class AlbumBehaviour : Dialog
{
	public InputField inputField;
	public Image inputFieldImage;	
	public Text inputHolder;
	public Text inputText;
	public Transform PictureHold;
	public Button ThrowButton;
	public Button FBButton;
	public Button TWButton;
	public Button ISButton;
	public Button YeahButton;
	public Image pictureImage;

	/// <summary>
	/// Reference transforms passed to AppManager.getTextureRect to work out the screen rectangle
	/// that takeScreenShot captures.
	/// </summary>
	public Transform Original;
	public Transform Right;
	public Transform Top;

	public Text txtTitle;

	/// <summary>
	/// Set only by SetPicture; it stays null until then.
	/// </summary>
	private Image Picture;
	/// <summary>
	/// Texture of the displayed photo, owned by this dialog: it is destroyed when Show replaces it
	/// or when the photo is discarded or closed.
	/// </summary>
	private Texture2D mCurrentTexture;
	/// <summary>
	/// Result of the latest capture, replaced on each takeScreenShot; the GetSocial share posts
	/// this texture.
	/// </summary>
	private Texture2D mShareTexture;
	/// <summary>
	/// Path from getSharePath for the latest capture; the share callbacks read it after SaveFile
	/// has finished.
	/// </summary>
	private string mPathTexture;
	
	/// <summary>
	/// Shared tint for Picture. Only its alpha changes: it rises during the fade-in and drops to 0
	/// on hide, disable and Show.
	/// </summary>
	private Color mTextureColor = Color.white;
	private Color transparentColor = new Color(1,1,1,0);
    /// <summary>
    /// Re-entry guard for takeScreenShot, cleared just before the capture's action runs.
    /// </summary>
    private bool IsTakingScreenShot;


    /// <summary>
    /// Not reassigned in this class, so OnEnable always takes the fade-in path.
    /// </summary>
    private  bool IsShowAppearPicture = true;

    protected override void Init()
	{
		base.Init();
	}

	/// <summary>
	/// Makes the picture transparent at once after the base hide, instead of fading it out.
	/// </summary>
	public override void hideWithAction(Action action)
	{
		base.hideWithAction(action);
		mTextureColor.a = 0;
		Picture.color = mTextureColor;
	}

	/// <summary>
	/// Clears the picture's alpha before disabling, then deactivates Picture's parent so the photo
	/// goes away with the dialog.
	/// </summary>
	public override void disable()
	{
		mTextureColor.a = 0;
		Picture.color = mTextureColor;
		base.disable();
		Picture.transform.parent.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Reactivates Picture's parent but leaves the alpha alone; the fade-in coroutine raises it.
	/// </summary>
	public override void enable()
	{
		base.enable();
		Picture.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the global slot only while it still points here, so a dialog that has since taken
    /// over stays registered.
    /// </summary>
    protected void OnDisable()
    {
        if (AppManager.mCurrentActiveDialog == this)
        {
            AppManager.mCurrentActiveDialog = null;
        }
    }

    /// <summary>
    /// Registers this dialog, starts the fade (which locks the buttons until it ends), and fills
    /// the button, placeholder and title labels from localized text.
    /// </summary>
    protected override void OnEnable()
	{
        AppManager.mCurrentActiveDialog = this;
        if (IsShowAppearPicture)
		{
			StartCoroutine(WaitForAppearAnimation());
		}
		else
		{
			enableAllButton();
		}

		// While the first simulation tutorial has not been shown, an empty tutorial event with
		// value 0 is sent.
		if(PlayerData.Current.HaveShowFirstTimesSimulationTutorial == false)
		{
			Singleton<AnalyticManager>.Instance.SetTutorialEvent("",0);
		}

		Text YeahButtonText = YeahButton.transform.GetChild(0).GetComponent<Text>();
		YeahButtonText.text = Singleton<GameText>.Instance.TEXT_PREFAB_ALBUM_SAVE;

		Text inputHolderText = inputField.placeholder.GetComponent<Text>();
		inputHolderText.text = Singleton<GameText>.Instance.TEXT_PREFAB_ALBUM_SAY_SOMETHING;

		txtTitle.text = Singleton<GameText>.Instance.TEXT_ALBUM_TITLE;
		// The title is scaled to 1.3 times its size for every culture except zh-CHS.
		if(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode != "zh-CHS")
		{
			txtTitle.transform.localScale = Vector3.one * 1.3f;
		}
	}

	/// <summary>
	/// If Escape is down, pressed or released in this frame, only the base handler runs. Calls with
	/// no Escape key active, such as the one Show makes on a previous dialog, go on to CloseAlbum.
	/// </summary>
	public override void OnTouchBackKey()
	{
		base.OnTouchBackKey();

		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKey(KeyCode.Escape))
		{
			return;
		}

		CloseAlbum();
	}

	/// <summary>
	/// The previous active dialog gets its back-key handler before this dialog takes over. The
	/// sprite uses the texture region (0,0,width,height) with a centred pivot, so a 512x512 texture
	/// passed with 512,512 is shown whole.
	/// </summary>
	public void Show(Texture2D texture, float width, float height, float multiplyResolution = 1.0f)
	{
        if (AppManager.mCurrentActiveDialog != null && AppManager.mCurrentActiveDialog != this)
        {
            AppManager.mCurrentActiveDialog.OnTouchBackKey();
        }
		AppManager.mCurrentActiveDialog = this;
		enable();
		
		// The old photo texture is destroyed before the new one is stored, because the dialog owns
		// one texture at a time.
		Destroy(mCurrentTexture);
		mCurrentTexture = null;
		mCurrentTexture = texture;
		
		mTextureColor.a = 0;
		// The old sprite is destroyed before a new one is created for the new texture. Alpha is
		// reset to 0 so the photo starts hidden.
		Destroy(Picture.sprite);
		Picture.color = mTextureColor;
        Picture.sprite = Sprite.Create(mCurrentTexture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));

        // Clears any caption left from the previous photo.
        inputField.text = string.Empty;
	}

	/// <summary>
	/// Must run before anything that touches Picture. It assigns the inspector-set pictureImage.
	/// </summary>
	public void SetPicture(Image pic = null)
	{
		Picture = pictureImage;
	}

	/// <summary>
	/// Locks the buttons, waits timeappear seconds (0.6 by default), then adds Time.smoothDeltaTime
	/// to alpha each frame. At 60 fps that is about 0.0167 per frame, so the fade takes roughly one
	/// second. Alpha can end slightly above 1. The buttons unlock and the optional action runs
	/// after the loop.
	/// </summary>
	IEnumerator WaitForAppearAnimation(float timeappear = 0.6f,Action action = null)
	{
		mTextureColor.a = 0;
        disableAllButton();
		yield return new WaitForSeconds(timeappear);
		while (mTextureColor.a < 1)
		{
			mTextureColor.a += Time.smoothDeltaTime;
			Picture.color = mTextureColor;
			yield return null;
		}
        enableAllButton();
        if (action != null)
        {
            action();
        }
	}

	/// <summary>
	/// Discards the photo: marks the share as not social, logs DELETE, and shows the
	/// finish-tutorial message if the tutorial message is not done.
	/// </summary>
	public void OnTouchThrowButton()
	{
        GameConsts.shareSocial = ShareSocial.False;
        Singleton<AnalyticManager>.Instance.SetSharePhotoEvent("DELETE");

        if (PlayerPrefs.GetInt("FINISH_TUT_MESSAGE", 0) == 0)
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowFinishTutorialMessage();
            Singleton<AnalyticManager>.Instance.SetTutorialEvent("_DELETE", 28);
        }
		
		// DestroyImmediate with allowDestroyingAssets set to true frees both textures at once
		// rather than at the end of the frame.
		DestroyImmediate(mCurrentTexture, true);
		mCurrentTexture = null;
        DestroyImmediate(mShareTexture, true);
        mShareTexture = null;

		// The simulation UI and HUD come back only inside the hide callback, after the hide has
		// finished.
		hideWithAction(() => 
		{
			disable();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
		});
	}

	/// <summary>
	/// Frees both textures and disables the dialog, without analytics and without restoring the
	/// simulation UI.
	/// </summary>
	public void CloseAlbum()
	{
		DestroyImmediate(mCurrentTexture, true);
		mCurrentTexture = null;
        DestroyImmediate(mShareTexture, true);
        mShareTexture = null;
        disable();
    }

	/// <summary>
	/// Uses the native share sheet, so there is no install check. It logs under the same FACEBOOK
	/// event name as OnTouchFacebookButton.
	/// </summary>
	public void OnTouchNativeShareButton()
    {
		GameConsts.shareSocial = ShareSocial.True;

        Singleton<AnalyticManager>.Instance.SetSharePhotoEvent ("FACEBOOK");
        if (PlayerPrefs.GetInt ("FINISH_TUT_MESSAGE", 0) == 0)
        {
            Singleton<AnalyticManager>.Instance.SetTutorialEvent("_FACEBOOK", 28);
        }

        // takeScreenShot saves by default, so the file at mPathTexture exists before Share reads
        // it. A link substring in the message is replaced with a space.
        takeScreenShot (() => 
            {
                ShareApp.Share (ShareApp.ShareAppProvider.NATIVE, string.Empty, Singleton<GameText>.Instance.TEXT_FACEBOOK_SHARE_MESSAGE.Replace ("http://www.sample-app.example/", " "),
                mPathTexture, string.Empty, false, false, false);
            }
        );
    }

    /// <summary>
    /// Same flow as the native share, but runs only if WeChat is installed; otherwise an alert is
    /// shown.
    /// </summary>
    public void OnTouchWeChatButton()
    {
        GameConsts.shareSocial = ShareSocial.True;

        Singleton<AnalyticManager>.Instance.SetSharePhotoEvent ("WECHAT");

        if (PlayerPrefs.GetInt ("FINISH_TUT_MESSAGE", 0) == 0)
        {
            Singleton<AnalyticManager>.Instance.SetTutorialEvent("_WECHAT", 28);
        }

        if (!ShareApp.IsWeChatInstalled())
        {
            ShowErrorNotInstallWechat();
        }
        else
        {
            takeScreenShot(() => 
                {
                    ShareApp.Share (ShareApp.ShareAppProvider.WECHAT,  string.Empty, Singleton<GameText>.Instance.TEXT_FACEBOOK_SHARE_MESSAGE.Replace ("http://www.sample-app.example/", " "),
                        mPathTexture, string.Empty, false, false, false);
                }
            );
        }
    }
    
    /// <summary>
    /// Same flow, gated on Weibo being installed.
    /// </summary>
    public void OnTouchWeiboButton()
    {
        GameConsts.shareSocial = ShareSocial.True;

        Singleton<AnalyticManager>.Instance.SetSharePhotoEvent ("WEIBO");
        if (PlayerPrefs.GetInt ("FINISH_TUT_MESSAGE", 0) == 0)
        {
            Singleton<AnalyticManager>.Instance.SetTutorialEvent("_WEIBO" , 28);
        }

        if (!ShareApp.IsWeiboInstalled())
        {
            ShowErrorNotInstallWeibo();
        }
        else
        {
            takeScreenShot(() => 
                {
                    ShareApp.Share (ShareApp.ShareAppProvider.WEIBO,  string.Empty, Singleton<GameText>.Instance.TEXT_FACEBOOK_SHARE_MESSAGE.Replace ("http://www.sample-app.example/", " "),
                        mPathTexture, string.Empty, false, false, false);
                }
            );
        }
    }

    /// <summary>
    /// Same flow, gated on QQ being installed.
    /// </summary>
    public void OnTouchQQButton()
    {
        GameConsts.shareSocial = ShareSocial.True;

        Singleton<AnalyticManager>.Instance.SetSharePhotoEvent ("QQ");
        if (PlayerPrefs.GetInt ("FINISH_TUT_MESSAGE", 0) == 0)
        {
            Singleton<AnalyticManager>.Instance.SetTutorialEvent("_QQ", 28);
        }

        if (!ShareApp.IsQQInstalled())
        {
            ShowErrorNotInstallQQ();
        }
        else
        {
            takeScreenShot(() => 
                {
                    ShareApp.Share (ShareApp.ShareAppProvider.QQ,  string.Empty, Singleton<GameText>.Instance.TEXT_FACEBOOK_SHARE_MESSAGE.Replace ("http://www.sample-app.example/", " "),
                        mPathTexture, string.Empty, false, false, false);
                }
            );
        }
    }
    

	public void OnTouchFacebookButton()
	{
		GameConsts.shareSocial = ShareSocial.True;
		
		Singleton<AnalyticManager>.Instance.SetSharePhotoEvent ("FACEBOOK");
		if (PlayerPrefs.GetInt ("FINISH_TUT_MESSAGE", 0) == 0)
		{
			Singleton<AnalyticManager>.Instance.SetTutorialEvent("_FACEBOOK", 28);
		}

        if (!ShareApp.IsFacebookAppInstalled())
        {
            // hien thi thong bao chua cai Facebook app
            ShowErrorNotInstallFacebook();
        }
        else
        {
            // chia sẻ ảnh vào Facebook
            takeScreenShot(() => 
                {
                    ShareApp.Share (ShareApp.ShareAppProvider.FACEBOOK,  string.Empty, Singleton<GameText>.Instance.TEXT_FACEBOOK_SHARE_MESSAGE.Replace ("http://www.sample-app.example/", " "),
                        mPathTexture, string.Empty, false, false, false);
                }
            );
        }
    }
	
	/// <summary>
	/// Shares TEXT_TWITTER_SHARE_MESSAGE unchanged, without the link replacement the Facebook-style
	/// shares apply.
	/// </summary>
	public void OnTouchTwitterButton()
	{
		GameConsts.shareSocial = ShareSocial.True;

		Singleton<AnalyticManager>.Instance.SetSharePhotoEvent ("TWITTER");
		if (PlayerPrefs.GetInt ("FINISH_TUT_MESSAGE", 0) == 0)
		{
			Singleton<AnalyticManager>.Instance.SetTutorialEvent("_TWITTER", 28);
		}

		if (!ShareApp.IsTwitterAppInstalled())
		{
			// hien thi thong bao chua cai Twitter app
			ShowErrorNotInstallTwitter();
		}
		else
		{
			// chia sẻ ảnh vào twitter
			takeScreenShot(() => { ShareApp.Share(ShareApp.ShareAppProvider.TWITTER, string.Empty, Singleton<GameText>.Instance.TEXT_TWITTER_SHARE_MESSAGE, mPathTexture, string.Empty, false, false, false); });
		}
	}
	
	/// <summary>
	/// Instagram also sends the Twitter share message.
	/// </summary>
	public void OnTouchInstagramButton()
	{
		GameConsts.shareSocial = ShareSocial.True;

		Singleton<AnalyticManager>.Instance.SetSharePhotoEvent ("INSTAGRAM");
		if (PlayerPrefs.GetInt ("FINISH_TUT_MESSAGE", 0) == 0)
		{
			Singleton<AnalyticManager>.Instance.SetTutorialEvent("_INSTAGRAM", 28);
		}
		
		if (!ShareApp.IsInstagramAppInstalled())
		{
			ShowErrorNotInstallInstagram();
		}
		else
		{
			takeScreenShot(() => { ShareApp.Share(ShareApp.ShareAppProvider.INSTAGRAM, string.Empty, Singleton<GameText>.Instance.TEXT_TWITTER_SHARE_MESSAGE, mPathTexture, string.Empty, false, false, false); });
		}
	}
	
	/// <summary>
	/// Yeah is locked right away to stop repeat taps. The capture path calls enableAll later, which
	/// makes it interactable again.
	/// </summary>
	public void OnTouchYeahButton()
	{
		if (PlayerPrefs.GetInt ("FINISH_TUT_MESSAGE", 0) == 0)
		{
			Singleton<AnalyticManager>.Instance.SetTutorialEvent("_SAVE", 28);
		}

		YeahButton.interactable = false;

		_getSocialShareLink ();
	}


    /// <summary>
    /// Disables the dialog while the alert is up; both alert callbacks re-enable it.
    /// </summary>
    private void ShowErrorNotInstallFacebook()
    {
        disable();
        AppManager.ShowAlert (Singleton<GameText>.Instance.TEXT_ALERT_APP_INSTALL_TITLE, Singleton<GameText>.Instance.TEXT_ALERT_FACEBOOK_APP_INSTALL,
                                () => enable(),
                                () => enable(),
                                string.Empty, -9999, "overlay");
    }

    private void ShowErrorNotInstallTwitter()
    {
        disable();
        AppManager.ShowAlert (Singleton<GameText>.Instance.TEXT_ALERT_APP_INSTALL_TITLE, Singleton<GameText>.Instance.TEXT_ALERT_TWITTER_APP_INSTALL,
                                () => enable(),
                                () => enable(),
                                string.Empty, -9999, "overlay");
    }


    private void ShowErrorNotInstallInstagram()
    {
        disable();
        // Reuses the Twitter install text with the word Twitter replaced by the app's name. The
        // Weibo, WeChat and QQ alerts below do the same.
        AppManager.ShowAlert (Singleton<GameText>.Instance.TEXT_ALERT_APP_INSTALL_TITLE, Singleton<GameText>.Instance.TEXT_ALERT_TWITTER_APP_INSTALL.Replace("Twitter", "Instagram"),
                                () => enable(),
                                () => enable(),
                                string.Empty, -9999, "overlay");
    }


    private void ShowErrorNotInstallWeibo()
    {
        disable();
        AppManager.ShowAlert (Singleton<GameText>.Instance.TEXT_ALERT_APP_INSTALL_TITLE, Singleton<GameText>.Instance.TEXT_ALERT_TWITTER_APP_INSTALL.Replace("Twitter", "微博"),
            () => enable(),
            () => enable(),
            string.Empty, -9999, "overlay");
    }

    private void ShowErrorNotInstallWechat()
    {
        disable();
        AppManager.ShowAlert (Singleton<GameText>.Instance.TEXT_ALERT_APP_INSTALL_TITLE, Singleton<GameText>.Instance.TEXT_ALERT_TWITTER_APP_INSTALL.Replace("Twitter", "微信"),
            () => enable(),
            () => enable(),
            string.Empty, -9999, "overlay");
    }

    private void ShowErrorNotInstallQQ ()
    {
        disable();
        AppManager.ShowAlert (Singleton<GameText>.Instance.TEXT_ALERT_APP_INSTALL_TITLE, Singleton<GameText>.Instance.TEXT_ALERT_TWITTER_APP_INSTALL.Replace("Twitter", "QQ"),
            () => enable(),
            () => enable(),
            string.Empty, -9999, "overlay");
    }

    private void ShowErrorNotInstallFacebookToUseGetSocial()
    {
        disable();
        AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_ALERT_APP_INSTALL_TITLE,
            Singleton<GameText>.Instance.TEXT_ALERT_FACEBOOK_APP_INSTALL,
            () => enable(),
            () => enable(),
            string.Empty, -9999, "overlay");
    }

    /// <summary>
    /// Captures without saving a file, so only mShareTexture is set before _postGetSocial runs.
    /// </summary>
    private void _getSocialShareLink()
    {
        takeScreenShot(_postGetSocial, false);
    }

    /// <summary>
    /// Opens the GetSocial activity view. Its first callback posts mShareTexture with empty text
    /// and calls CameraBehaviour.UseBattery when the post is done. Its second callback shows the
    /// finish-tutorial message if that message is not done.
    /// </summary>
    private void shareImageToGetsocial()
    {
        MonoSingleton<SocialController>.Instance.ShowGetSocialActivityView(() =>
            {
                MonoSingleton<SocialController>.Instance.shareImageGetSocial
                (string.Empty, mShareTexture, () =>
                         {
                            //thuc hien post xong
                            CameraBehaviour.UseBattery();
                        },
                        null);
            },
            () =>
            {
                if (PlayerPrefs.GetInt("FINISH_TUT_MESSAGE", 0) == 0)
                {
                    MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowFinishTutorialMessage();
                }
            }
        );
    }

    /// <summary>
    /// The album is closed first. endAlbum only disables the dialog and does not free
    /// mShareTexture, so the capture is still there to share.
    /// </summary>
    private void _postGetSocial()
    {
        Debug.LogError("Post picture to getsocail");
        endAlbum();
        // A CHANGE_NICK_NAME pref of 0 means the nickname dialog opens first, pre-filled with the
        // stored FBName. The share and the simulation UI restore happen when it is confirmed.
        if (PlayerPrefs.GetInt("CHANGE_NICK_NAME", 0) == 0)
        {
            var d = AppManager.ShowDialog<DialogChangeNickName>("prefabs/simulation/DialogChangeNickName", null, null);
            MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
            d.Show(PlayerPrefs.GetString("FBName", string.Empty), () =>
                    {
                        this.shareImageToGetsocial();
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                    },
                    "Okie");
        }
        else
        {
            this.shareImageToGetsocial();
        }

        // SAVE is logged on both branches, before any deferred share has finished.
        Singleton<AnalyticManager>.Instance.SetSharePhotoEvent("SAVE");
    }

    /// <summary>
    /// Disables the dialog and restores the simulation UI and HUD.
    /// </summary>
    void endAlbum()
    {
        disable();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive (true);
       
    }

	/// <summary>
	/// Prepares for capture. Bad words are filtered out of a non-empty caption. Then the input
	/// field is locked, its background made transparent, the placeholder hidden, and every button
	/// locked.
	/// </summary>
	private void disableAll()
	{
		if (!string.IsNullOrEmpty(inputField.text))
        {
            inputField.text = MonoSingleton<SocialController>.Instance.FilterBadWord(inputField.text);
        }
		inputField.enabled = false;
		inputFieldImage.color = transparentColor;
		inputHolder.gameObject.SetActive(false);

		ThrowButton.interactable = false;
		FBButton.interactable = false;
		TWButton.interactable = false;
		ISButton.interactable = false;
		YeahButton.interactable = false;
	}

    /// <summary>
    /// Locks only the buttons; the fade-in uses this and leaves the input field as it is.
    /// </summary>
    private void disableAllButton()
    {
        ThrowButton.interactable = false;
        FBButton.interactable = false;
        TWButton.interactable = false;
        ISButton.interactable = false;
        YeahButton.interactable = false;
    }

	/// <summary>
	/// Undoes disableAll and also resets the images of the Throw, FB, TW and Yeah buttons to white.
	/// </summary>
	private void enableAll()
	{
		inputField.enabled = true;
		inputFieldImage.color = Color.white;
		inputHolder.gameObject.SetActive(true);

		ThrowButton.interactable = true;
		FBButton.interactable = true;
		TWButton.interactable = true;
		ISButton.interactable = true;
		YeahButton.interactable = true;

		ThrowButton.GetComponent<Image>().color = Color.white;
		FBButton.GetComponent<Image>().color = Color.white;
		TWButton.GetComponent<Image>().color = Color.white;
		YeahButton.GetComponent<Image>().color = Color.white;
	}
    void enableAllButton()
    {
        ThrowButton.interactable = true;
        FBButton.interactable = true;
        TWButton.interactable = true;
        ISButton.interactable = true;
        YeahButton.interactable = true;
    }

	/// <summary>
	/// Enables the dialog and restores the input field and buttons together.
	/// </summary>
	void Activate()
	{
		enable();
		enableAll();
	}
	
    /// <summary>
    /// Returns at once while a capture is running. Otherwise it locks the UI, computes the capture
    /// rect at scale 1, and asks AppManager for pixels.
    /// </summary>
    private void takeScreenShot(System.Action action, bool needToSaveFile = true)
    {
        if (IsTakingScreenShot) return;

        disableAll();
        IsTakingScreenShot = true;


        Rect rect = AppManager.getTextureRect(Original, Right, Top, 1, false);

        MonoSingleton<AppManager>.Instance.TakeScreenshotRectWithReadPixel((result) =>
        {
            // The previous capture is freed before the new result takes its place.
            DestroyImmediate(mShareTexture, true);
            mShareTexture = null;
            mShareTexture = result;
            mPathTexture = getSharePath();
            
            // When saving, action runs only in SaveFile's completion callback; otherwise it runs
            // right after the capture. In both cases the UI is unlocked and the guard cleared
            // first.
            if (needToSaveFile)
            {
                MonoSingleton<AppManager>.Instance.SaveFile(mShareTexture, mPathTexture, () =>
                {
                    enableAll();
                    IsTakingScreenShot = false;
                    AppManager.SafeCall(action);
                });
            }
            else
            {
                enableAll();
                IsTakingScreenShot = false;
                AppManager.SafeCall(action);
            }
        }
        , 1, rect);
    }
	
	/// <summary>
	/// For example, numofshare 3 gives SavePath + "/share3.png". Captures made while the count
	/// stays the same write to the same file.
	/// </summary>
	private string getSharePath()
    {
        return GameUtils.SavePath + "/share" + PlayerData.Current.numofshare + ".png";
	}
}
