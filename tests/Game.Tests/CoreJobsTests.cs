/*
 * Drives the game through EngineHost the way a player would. It finds objects by their scene path,
 * taps them, sets input text, presses keys and waits, then reads back components, PlayerData,
 * PlayerPrefs and GameSetting. Each test begins with Boot from TestScene. A later Restart or
 * RestartAsReturningPlayer runs the game again over the same save, so any value a test still sees
 * afterwards was kept across runs rather than only in memory. Dialog paths hang off the clone
 * names of instantiated prefabs. The waits after taps let a dialog open or close before the next
 * lookup.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Save and restore, settings, language, nickname, the dialog framework and sound, from the game's start,
// and the rules they rest on.
public class CoreJobsTests : TestScene
{
	/// <summary>
	/// Every settings control is looked up as a child of this path, the inner Dialog of the
	/// settings prefab's clone. Presence is checked on this path, and absence on its parent clone.
	/// </summary>
	const string OPTION = "DialogOption(Clone)/Dialog";

	// A player past the first-run tutorial (language chosen), with no daily reward due.
	void BootReturningPlayer()
	{
		Boot();
		RestartAsReturningPlayer();
	}

	// The garden's settings button.
	DialogOptionBehaviour OpenOptions()
	{
		EngineHost.Tap(EngineHost.Find("UICanvas/TopUI/OptionButton"));
		// The lookup runs only after a 0.6-second wait for the dialog to open. If the dialog still
		// isn't there, Find answers null, as the Assert.Null checks elsewhere rely on, and the
		// GetComponent call fails the test.
		EngineHost.Wait(0.6f);
		return EngineHost.Find(OPTION).GetComponent<DialogOptionBehaviour>();
	}

	// The nickname button of the settings.
	void OpenNickname()
	{
		// The returned component isn't needed here. The nickname dialog is reached only through
		// the settings, so its button path is relative to OPTION.
		OpenOptions();
		EngineHost.Tap(EngineHost.Find(OPTION + "/Nickname"));
		EngineHost.Wait(1f);
	}

	/// <summary>
	/// The tests treat the first AudioSource on the sound singleton as the background music player
	/// and the fifth as the candy-drop one. Reordering those components would break these checks.
	/// </summary>
	static AudioSource Music { get { return Singleton<SoundController>.Instance.GetComponents<AudioSource>()[0]; } }

	[Fact]
	public void SaveOnPauseIsLoadedByTheNextRun()
	{
		BootReturningPlayer();
		PlayerData p = PlayerData.Current;
		p.coin = 1234;
		p.diamond = 56;
		p.Level = 4;
		p.currentmapfeed = 3;
		p.cats.Add(new MeowProperties(MeowSkin.Munchkin, MeowRate.RARE, false, 1));
		p.gardens[1].isUnblock = true;
		// No Save call is made, so the pause alone has to write the data. Otherwise the Restart
		// below would load the old values and every later assertion would fail.
		EngineHost.Pause(true);

		Restart();
		p = PlayerData.Current;
		// The four counters are compared as one array, so a failure shows all of them at once.
		Assert.Equal(new[] { 1234, 56, 4, 3 }, new[] { p.coin, p.diamond, p.Level, p.currentmapfeed });
		// Single also requires that the reloaded list holds exactly this one cat.
		Assert.Equal(MeowSkin.Munchkin, p.cats.Single().skin);
		Assert.Equal(MeowRate.RARE, p.cats[0].rate);
		Assert.True(p.gardens[1].isUnblock);
		// The coin label is read only after a two-second wait, which gives the garden time to show
		// the reloaded count.
		EngineHost.Wait(2f);
		Assert.Equal("1234", SimulationInstanceBehaviour.Instance.txtCoin.text);
	}

	[Fact]
	public void PlayerDataRoundTripAndTransferredDataReplaceTheSave()
	{
		Boot();
		// The nested cloths dictionary and the int-keyed catList make the round trip cover nested
		// and non-string keys, not just flat fields.
		PlayerData.Current.effects["Potion"] = 2;
		PlayerData.Current.cloths["Head"]["Hat"] = 1;
		PlayerData.Current.gardens[0].catList.Add(7, new MeowProperties(MeowSkin.Munchkin));
		PlayerData.Save();
		// Clearing Current makes LoadTransterData rebuild the player from the file just saved
		// instead of keeping the object in memory.
		PlayerData.Current = null;
		PlayerData.LoadTransterData();
		Assert.Equal(2, PlayerData.Current.effects["Potion"]);
		Assert.Equal(1, PlayerData.Current.cloths["Head"]["Hat"]);
		Assert.Equal(MeowSkin.Munchkin, PlayerData.Current.gardens[0].catList[7].skin);

		// Data transferred from another device (written with default settings) wins over the save, once.
		PlayerData other = PlayerData.Current;
		other.coin = 999;
		string transfer = Path.Combine(SaveDir, GameConsts.TRANSFER_DATA);
		File.WriteAllText(transfer, JsonConvert.SerializeObject(other));
		// Restart, not a direct load, is what has to find and apply the transfer file.
		Restart();
		// Coin 999 shows the transfer replaced the save. The missing file shows it was consumed,
		// and Potion 2 shows the rest of the transferred data came through.
		Assert.Equal(999, PlayerData.Current.coin);
		Assert.False(File.Exists(transfer));
		Assert.Equal(2, PlayerData.Current.effects["Potion"]);
	}

	[Fact]
	public void OptionsTogglesChangeKeptSettingsThatSoundObeys()
	{
		BootReturningPlayer();
		// The playing music and the ticked music check confirm that the default settings have
		// sound on before anything is toggled.
		Assert.True(Music.isPlaying);
		DialogOptionBehaviour options = OpenOptions();
		Assert.True(options.musicCheck.activeSelf);
		// Each tap flips one setting from on to off, so the assertions below need all four to have
		// been on.
		foreach (string toggle in new[] { "Music", "Sound", "Notification", "Analytic" })
			EngineHost.Tap(EngineHost.Find(OPTION + "/Menu/" + toggle));
		EngineHost.Wait(1.5f);
		Assert.False(Music.isPlaying);
		Assert.False(options.musicCheck.activeSelf || options.sfxCheck.activeSelf || options.notificationCheck.activeSelf || options.analyticCheck.activeSelf);

		// Report opens a mail link rather than a dialog. EngineHost records the opened address, so
		// only its scheme is checked.
		EngineHost.Tap(EngineHost.Find(OPTION + "/Report"));
		Assert.StartsWith("mailto:", EngineHost.OpenedUrls.Last());
		// Credit swaps dialogs: the settings are gone before the credits, whose text comes from
		// GameText, are checked.
		EngineHost.Tap(EngineHost.Find(OPTION + "/Menu/Credit"));
		EngineHost.Wait(1f);
		Assert.Null(EngineHost.Find("DialogOption(Clone)"));
		CreditBehaviour credits = EngineHost.Find("Credits(Clone)/Dialog").GetComponent<CreditBehaviour>();
		Assert.Equal(GameText.Instance.creditInfo, credits.credtiInfo.text);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Wait(0.5f);
		// Escape hides the credits by deactivating their clone root, the Dialog's parent, rather
		// than destroying it, so the reference held here still works.
		Assert.False(credits.transform.parent.gameObject.activeSelf);

		// After a fresh run all four settings read off and the music stays silent, which shows the
		// toggles were kept across runs.
		Restart();
		GameSetting s = GameSetting.Instance;
		Assert.False(s.MusicEnable || s.SoundEnable || s.AllowPush || s.AllowTrack);
		Assert.False(Music.isPlaying);
		options = OpenOptions();
		Assert.False(options.musicCheck.activeSelf);
		EngineHost.Tap(EngineHost.Find(OPTION + "/Close"));
		EngineHost.Wait(1f);

		// In a match (the player takes a bus), the menu turns sound and music back on.
		EngineHost.Send("Gardens/BusStop/Bus0", "enable");
		EngineHost.Wait(4f);
		Assert.Equal("State_Game", SceneManager.GetActiveScene().name);
		InGameMenuBehaviour menu = EngineHost.Find("Menu/InGameMenu").GetComponent<InGameMenuBehaviour>();
		// The in-game menu starts on the sound-off sprite because the settings turned off above
		// were kept.
		Assert.Same(menu.sprSoundOff, menu.rdSound.sprite);
		EngineHost.Tap(EngineHost.Find("Menu/InGameMenu/Sound"));
		EngineHost.Tap(EngineHost.Find("Menu/InGameMenu/Music"));
		// The menu writes straight to the same GameSetting instance, and the music restarts
		// without any wait.
		Assert.True(s.SoundEnable && s.MusicEnable);
		Assert.Same(menu.sprSoundOn, menu.rdSound.sprite);
		Assert.True(Music.isPlaying);
	}

	[Fact]
	public void LanguagePickChangesTextsIsKeptAndReturnsToTheSettings()
	{
		Boot();
		const string LANGUAGES = "DialogLanguageSelection(Clone)/Dialog/Languages/";
		string ok = GameText.Instance.TEXT_DIALOG_OK;
		// A fresh Boot shows the first-run language dialog by itself. Language2 is checked to hold
		// the vi culture before it is tapped, so a reordered list fails here and not later.
		Assert.Equal("vi", EngineHost.Find(LANGUAGES + "Language2").GetComponent<ButtonLanguageBehaviour>().langInfo.languageCode);
		EngineHost.Tap(EngineHost.Find(LANGUAGES + "Language2"));
		EngineHost.Wait(1f);
		Assert.Equal("vi", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
		// The OK text read before the pick must change once the vi culture loads, which shows
		// GameText rereads its texts.
		Assert.NotEqual(ok, GameText.Instance.TEXT_DIALOG_OK);
		// Picking a language also marks it as chosen on the player and closes the dialog.
		Assert.True(PlayerData.Current.HaveSelectLanguage);
		Assert.Null(EngineHost.Find("DialogLanguageSelection(Clone)"));

		// After the restart, the choice comes back from the LANG_CODE preference and is loaded
		// again.
		RestartAsReturningPlayer();
		Assert.Equal("vi", PlayerPrefs.GetString("LANG_CODE"));
		Assert.Equal("vi", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
		Assert.NotEqual(ok, GameText.Instance.TEXT_DIALOG_OK);

		// Later, from the settings: the current language can't be picked again; a right-to-left one is
		// laid out for display, and closing goes back to the settings.
		OpenOptions();
		EngineHost.Tap(EngineHost.Find(OPTION + "/Menu/Language"));
		EngineHost.Wait(1f);
		// The button of the language already loaded is disabled, so it can't be picked a second
		// time.
		Assert.False(EngineHost.Find(LANGUAGES + "Language2").GetComponent<UnityEngine.UI.Button>().interactable);
		EngineHost.Tap(EngineHost.Find(LANGUAGES + "Language3"));
		EngineHost.Wait(1f);
		Assert.Equal("ar", PlayerPrefs.GetString("LANG_CODE"));
		// For the right-to-left pick, the OK text equals the raw localized value passed through
		// ArabicFixer.Fix, so GameText keeps the display-ready form.
		Assert.Equal(ArabicSupport.ArabicFixer.Fix(LanguageManager.Instance.GetTextValue("TEXT_DIALOG_OK")), GameText.Instance.TEXT_DIALOG_OK);
		Assert.Null(EngineHost.Find("DialogLanguageSelection(Clone)"));
		// Closing after this pick returns to the settings, which stay open, unlike the first-run
		// path where nothing else was open.
		Assert.NotNull(EngineHost.Find(OPTION));
	}

	[Fact]
	public void NicknameIsFilteredKeptAndFallsBackWhenEmptyOrShort()
	{
		BootReturningPlayer();
		const string NICK = "DialogChangeNickName(Clone)/Dialog";
		string defaultName = GameText.Instance.TEXT_DEFAULT_NICKNAME;
		OpenNickname();
		InputField field = EngineHost.Find(NICK + "/mInputField").GetComponent<InputField>();
		// With no nickname set yet, the field starts with the default name.
		Assert.Equal(defaultName, field.text);

		// Setting text runs the field's filter: a six-letter filtered word becomes six asterisks
		// and the trailing space stays, so the length is kept.
		EngineHost.Set(field.gameObject, "Shitty ");
		Assert.Equal("****** ", field.text);
		// Three letters are too short, so the field falls back to the default name.
		EngineHost.Set(field.gameObject, "abc");
		Assert.Equal(defaultName, field.text);
		// Only the filtered word of a longer name is masked, and Yes saves the masked result to
		// the FBName preference.
		EngineHost.Set(field.gameObject, "Tom bitch");
		EngineHost.Tap(EngineHost.Find(NICK + "/Yes"));
		EngineHost.Wait(1f);
		Assert.Null(EngineHost.Find("DialogChangeNickName(Clone)"));
		Assert.Equal("Tom *****", PlayerPrefs.GetString("FBName"));

		// No and close keep what is typed too.
		foreach (string button in new[] { "No", "Close" })
		{
			OpenNickname();
			EngineHost.Set(EngineHost.Find(NICK + "/mInputField"), "Kitty " + button.Length);
			EngineHost.Tap(EngineHost.Find(NICK + "/" + button));
			EngineHost.Wait(1f);
			Assert.Equal("Kitty " + button.Length, PlayerPrefs.GetString("FBName"));
		}
		Restart();
		// After a restart, the settings' nickname label shows the kept name.
		Assert.Equal(OpenOptions().txtNickname.text, PlayerPrefs.GetString("FBName"));
	}

	[Fact]
	public void DialogsOpenFromTheirPrefabsRunTheirCallbacksAndBackClosesTheTop()
	{
		BootReturningPlayer();
		// log gathers callbacks in the order they run, and the expected string below also proves
		// which callbacks never ran.
		string log = "";
		AppManager.ShowAlert("Title", "Text", () => log += "ok ", () => log += "alert-close ");
		// One Step lets the alert's prefab clone appear before its title is read.
		EngineHost.Step();
		Assert.Equal("Title", EngineHost.Find("DialogAlert(Clone)/Dialog").GetComponent<DialogAlert>().mTitle.text);
		EngineHost.Tap(EngineHost.Find("DialogAlert(Clone)/Dialog/Ok"));
		EngineHost.Wait(1f);
		Assert.Null(EngineHost.Find("DialogAlert(Clone)"));

		AppManager.ShowYesNo("Q", "D", () => log += "yes ", () => log += "no ", () => log += "close ");
		EngineHost.Step();
		Assert.Equal(GameText.Instance.TEXT_DIALOG_YES, EngineHost.Find("DialogYesNo(Clone)/Dialog").GetComponent<DialogYesNo>().btnYesText.text);
		// Escape closes the yes/no dialog through its close action, not its no action, and clears
		// AppManager.mCurrentActiveDialog.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Wait(1f);
		Assert.Null(EngineHost.Find("DialogYesNo(Clone)"));
		Assert.Null(AppManager.mCurrentActiveDialog);

		// The small yes/no dialog is tapped with no Step in between, so it is findable right after
		// ShowYesNoSmall returns.
		AppManager.ShowYesNoSmall("Q", "D", () => log += "yes ", () => log += "no ");
		EngineHost.Tap(EngineHost.Find("DialogYesNoSmall(Clone)/Dialog/No"));
		EngineHost.Wait(1f);
		// Any announcement other than an update or a link: OK runs the close action.
		AppManager.ShowForceUpdate("News", "D", "INFO", () => log += "update ", () => log += "news-close ");
		EngineHost.Tap(EngineHost.Find("DialogForceUpdate(Clone)/Dialog/Ok"));
		EngineHost.Wait(1f);
		// Traced in order, the log holds alert OK, yes/no Escape, small No and announcement OK.
		// Alert-close, yes and update never ran.
		Assert.Equal("ok close no news-close ", log);

		// Asking for the rating twice still leaves one rating dialog, and its preference key
		// records the offer as 1.
		AppManager.ShowRating(DialogRating.RECORD_OFFER_RATE_AT_LEVEL_3);
		EngineHost.Step();
		AppManager.ShowRating(DialogRating.RECORD_OFFER_RATE_AT_LEVEL_3);
		EngineHost.Step();
		Assert.Single(EngineHost.Roots, g => g.name == "DialogRating(Clone)");
		Assert.Equal(1, PlayerPrefs.GetInt(DialogRating.RECORD_OFFER_RATE_AT_LEVEL_3));
		// Back closes the rating dialog as well.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Wait(1f);
		Assert.Null(EngineHost.Find("DialogRating(Clone)"));
	}

	[Fact]
	public void SoundPlaysOnlyWhatTheSettingsAllow()
	{
		BootReturningPlayer();
		SoundController sound = Singleton<SoundController>.Instance;
		// The fifth AudioSource is the one the candy-drop sound plays on.
		AudioSource drop = sound.GetComponents<AudioSource>()[4];
		// SoundEnable is read on every playSoundCandyDrop call, so the same call is silent first
		// and then heard.
		GameSetting.Instance.SoundEnable = false;
		sound.playSoundCandyDrop();
		Assert.False(drop.isPlaying);
		GameSetting.Instance.SoundEnable = true;
		sound.playSoundCandyDrop();
		Assert.True(drop.isPlaying);

		// Music off, as the settings turn it off: a track asked for later is set but stays silent.
		GameSetting.Instance.MusicEnable = false;
		sound.pauseBackgroundMusic();
		EngineHost.Wait(1.5f);
		// Asking for another track swaps in its clip from audioClips even while music is off, but
		// doesn't start it.
		sound.playBackgroundMusic(GameConsts.DEFAULT_SOUND_SIMULATION_BACKGROUND_MUSIC + 1);
		EngineHost.Wait(1.5f);
		Assert.Same(sound.audioClips[GameConsts.DEFAULT_SOUND_SIMULATION_BACKGROUND_MUSIC + 1], Music.clip);
		Assert.False(Music.isPlaying);
		// playBackgroundMusic2 returns the source it uses, which also stays silent while music is
		// off.
		Assert.False(sound.playBackgroundMusic2(3).isPlaying);
		GameSetting.Instance.MusicEnable = true;
		// Once music is enabled again, resume starts it with no wait.
		sound.resumeBackgroundMusic();
		Assert.True(Music.isPlaying);
	}
}
