/*
 * Runs a free-rewards dialog with three buttons: like a Facebook page, share on Twitter, and rate
 * the game. Each button's use is stored as a PlayerPrefs flag, and Start reads those flags to grey
 * out buttons already used. The Facebook and Twitter handlers first check that the app is
 * installed. If it is missing, they close the dialog and show an install alert. Otherwise they
 * open the app, hide the dialog and hand a deferred action to SafeRunAction, which saves the flag
 * and shows a reward alert that ends in OnReceiveSuccess. Rating closes the dialog, grants a cat
 * skin, stores its flag and opens the store page.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogFreeStuffBehaviour : Dialog
{
	/// <summary>
	/// PlayerPrefs keys where 1 means that button's reward was already handed out. GetInt returns 0
	/// for a missing key, so on a fresh install every button starts enabled.
	/// </summary>
	private const string RECORD_FREE_STUFF_FB = "record_free_stuff_fb";
	private const string RECORD_FREE_STUFF_TW = "record_free_stuff_tw";

	/// <summary>
	/// Coins credited by OnReceiveSuccess for either social action.
	/// </summary>
	public const int REWARD_COIN_SHARE_SOCIAL = 500;
	private const string URL = "http://www.sample-site.example/";

	public Button btnFB;
	public Button btnTW;
	public Button btnRate;

	/// <summary>
	/// Set by takeScreenShot so that a second capture request is dropped while one is in progress.
	/// </summary>
	bool IsTakingScreenShot;

	protected override void Start()
	{
		base.Start();
		// The title is found by child index 1 of the dialog, so reordering the prefab's children
		// changes which Text gets this font and string.
		Text title = AppManager.SafeGetChildComponent<Text>(transform, 1);
		title.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		AppManager.SafeSetText(title, Singleton<GameText>.Instance.TEXT_PREFAB_FREE_STUFF_TITLE);

		Text textFB = btnFB.transform.GetChild(0).GetComponent<Text>();
		textFB.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		textFB.text = Singleton<GameText>.Instance.TEXT_PREFAB_FREE_STUFF_FACEBOOK;
        textFB.text = "Like";

        Text textTW = btnTW.transform.GetChild(0).GetComponent<Text>();
		textTW.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		textTW.text = Singleton<GameText>.Instance.TEXT_PREFAB_FREE_STUFF_TWITTER;

		Text textRate = btnRate.transform.GetChild(0).GetComponent<Text>();
		textRate.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		textRate.text = Singleton<GameText>.Instance.TEXT_PREFAB_FREE_STUFF_RATE;

		// Only an exact stored 1 disables a button; any other value leaves it clickable.
		if (PlayerPrefs.GetInt(RECORD_FREE_STUFF_FB) == 1) {
			disableButton(btnFB);
		}

		if (PlayerPrefs.GetInt(RECORD_FREE_STUFF_TW) == 1) {
			disableButton(btnTW);
		}

		// This literal key is also written by OnRateClick, and the two spellings must stay
		// identical.
		if (PlayerPrefs.GetInt("record_have_rated_game") == 1) {
			disableButton(btnRate);
		}
	}

	/// <summary>
	/// Greys a button instead of hiding it. Turning off the Button component stops clicks, and 50%
	/// alpha white tints both its Image and the Text at child 0. Start calls it for stored flags,
	/// and the click handlers call it right away.
	/// </summary>
	private void disableButton(Button button)
	{
		button.enabled = false;

		Color color = Color.white;
		color.a = 0.5f;
		button.GetComponent<Image>().color = color;

		var t = button.transform.GetChild(0);
		if (t != null)
		{
			t.GetComponent<Text>().color = color;
		}
	}

	public override void OnTouchCloseButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();

		hideWithAction(() =>
		{
			destroy();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
		});
	}

	public void OnShareFacebookClick()
	{
		Singleton<SoundController>.Instance.playButtonSound();

		// When the app is missing, the dialog is destroyed without the hide animation and no flag
		// is stored, so the button stays available. Both alert callbacks restore the simulation
		// UI.
		if(!ShareApp.IsFacebookAppInstalled())
		{
			destroy();
			AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_ALERT_APP_INSTALL_TITLE,
			                     Singleton<GameText>.Instance.TEXT_ALERT_FACEBOOK_APP_INSTALL,
			                     delegate(){
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			}, delegate() {
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			});
			return;
		}

		ShareApp.OpenFanpageFacebook();

		// The hide starts before the deferred reward action, so the dialog is already closing when
		// the reward alert appears.
		hideWithAction(() =>
		{
			destroy();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
		});

		disableButton(btnFB);

		// The flag is written and saved inside this deferred action, not at click time. The reward
		// alert passes OnReceiveSuccess as both callbacks, so dismissing it either way credits the
		// coins.
		MonoSingleton<AppManager>.Instance.SafeRunAction(delegate
		{
			PlayerPrefs.SetInt(RECORD_FREE_STUFF_FB, 1);
			PlayerPrefs.Save();

			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
			AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_REWARD_TITLE,
			                     Singleton<GameText>.Instance.TEXT_REWARD_SHARE_DESC,
			                     OnReceiveSuccess,
			                     OnReceiveSuccess);
		}, 2.0f);
	}

	/// <summary>
	/// Adds the reward, posts OnEarnCoins with the same amount, saves PlayerData, then refreshes
	/// the coin display and shows the UI. For example, 1,200 coins become 1,700.
	/// </summary>
	private void OnReceiveSuccess() {
		PlayerData.Current.coin += REWARD_COIN_SHARE_SOCIAL;
		EventDispatcher.Instance.PostEvent(EventID.OnEarnCoins, REWARD_COIN_SHARE_SOCIAL);
		PlayerData.Save();

		MonoSingleton<SimulationInstanceBehaviour>.Instance.updateCoin(true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
	}

	public void OnShareTweetClick()
	{
		Singleton<SoundController>.Instance.playButtonSound();

		if(!ShareApp.IsTwitterAppInstalled())
		{
			destroy();
			AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_ALERT_APP_INSTALL_TITLE,
			                     Singleton<GameText>.Instance.TEXT_ALERT_TWITTER_APP_INSTALL,
			                     delegate(){
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			}, delegate() {
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			});
			return;
		}

		// Twitter sharing posts the localized title and message, an empty string and the URL
		// constant. Facebook instead opens the fan page.
		ShareApp.Share(ShareApp.ShareAppProvider.TWITTER,
		               Singleton<GameText>.Instance.TEXT_SHARE_SOCIAL_TITLE,
		               Singleton<GameText>.Instance.TEXT_SHARE_SOCIAL_MESSAGE,
		               string.Empty,
		               URL);

		hideWithAction(() =>
		{
			destroy();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
		});

		disableButton(btnTW);

		MonoSingleton<AppManager>.Instance.SafeRunAction(delegate
		{
			PlayerPrefs.SetInt(RECORD_FREE_STUFF_TW, 1);
			PlayerPrefs.Save();

			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
			AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_REWARD_TITLE,
			                     Singleton<GameText>.Instance.TEXT_REWARD_SHARE_DESC,
			                     OnReceiveSuccess,
			                     OnReceiveSuccess);
		}, 2.0f);
	}

	public void OnRateClick()
	{
		// OnTouchCloseButton already plays the button sound and restores the simulation UI after
		// the hide, so this handler does neither itself.
		OnTouchCloseButton();
		disableButton(btnRate);
		// The Balinese skin is granted and the rated flag saved as soon as the button is pressed,
		// before the store page opens.
		UnboxReward.SaveCatData(MeowSkin.Balinese.ToString (), 1);
		PlayerPrefs.SetInt("record_have_rated_game", 1);
		PlayerPrefs.Save();

		// The thank-you alert comes from the deferred action given to SafeRunAction, which gives
		// the dialog time to close first.
		MonoSingleton<AppManager>.Instance.SafeRunAction(delegate {
			AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_DIALOG_THANK_FOR_RATING_TITLE,
			                     Singleton<GameText>.Instance.TEXT_DIALOG_THANK_FOR_RATING_DES);
		}, 2.0f);

		Application.OpenURL("market://details?id=com.genixgames.fancycats.mi");
	}

	/// <summary>
	/// Captures the screen through AppManager, saves it to a numbered path, and hands that full
	/// path to action only after SaveFile's callback fires.
	/// </summary>
	void takeScreenShot(Action<string> action)
	{
		if (IsTakingScreenShot)
		{
			return;
		}
		IsTakingScreenShot = true;
		MonoSingleton<AppManager>.Instance.TakeScreenshotWithReadPixel(delegate(Texture2D result)
		{
			string fullpath = getScreenShotPath();
			MonoSingleton<AppManager>.Instance.SaveFile(result, fullpath, () =>
			{
				action.Invoke(fullpath);
			});
		}, 1f);
	}

	/// <summary>
	/// Increments the counter before building the name, so the first file is screenshot1.png and a
	/// counter of 4 yields screenshot5.png under GameUtils.SavePath. PlayerData is not saved here.
	/// </summary>
	string getScreenShotPath()
	{
		PlayerData.Current.numofscreenshot++;
		return (GameUtils.SavePath + "/screenshot" + PlayerData.Current.numofscreenshot + ".png");
	}
}
