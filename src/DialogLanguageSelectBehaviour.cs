/*
 * Lists the supported languages on buttons and closes itself when one is pressed. Init labels one
 * button per language from LanguageManager and disables the current language's button. Each click
 * closes the dialog and recomputes which button is disabled. During the first-time tutorial, the
 * dialog hides its normal title and close button and marks the language as chosen. Closing runs
 * mEndAction if it is set, otherwise it returns to the options dialog outside the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;
using SmartLocalization;

public class DialogLanguageSelectBehaviour : Dialog
{
	public UnityEngine.GameObject title;
	public UnityEngine.GameObject close;
	public UnityEngine.GameObject title2;
	public Button[] listButton;
	private List<SmartCultureInfo> listLanguageSupported;

	protected override void Init()
	{
		base.Init();

		// Children 1 and 4 get the same option-language string and child 3 gets the description,
		// so these indices are tied to the prefab layout.
		Text title = AppManager.SafeGetChildComponent<Text>(transform, 1);
		title.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		AppManager.SafeSetText(title, Singleton<GameText>.Instance.TEXT_DIALOG_OPTION_LANGUAGE);

		title = AppManager.SafeGetChildComponent<Text>(transform, 4);
		title.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		AppManager.SafeSetText(title, Singleton<GameText>.Instance.TEXT_DIALOG_OPTION_LANGUAGE);



		Text tempText = AppManager.SafeGetChildComponent<Text> (transform, 3);
		tempText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		AppManager.SafeSetText(tempText, Singleton<GameText>.Instance.TEXT_DIALOG_CHOOSE_LANGUAGE_DESC);

		listLanguageSupported = LanguageManager.Instance.GetSupportedLanguages ();

		// Index i addresses listButton as well, so listButton needs at least as many entries as
		// there are supported languages.
		for (int i = 0; i < listLanguageSupported.Count; i++) {
			// Get name by (lang)
			string langCode = listLanguageSupported [i].nativeName;
			langCode = GameUtils.UppercaseFirst (langCode);
			string culture = listLanguageSupported [i].languageCode;

			// Arabic is run through ArabicFixer for display, and the two Chinese variants get
			// different prefixes so their buttons can be told apart.
			if (culture == "ar")
			{
				langCode = ArabicFixer.Fix(langCode);
			}else if (culture == "zh-CHT")
			{
				langCode = "繁體" + langCode;
			}
			else if (culture == "zh-CHS")
			{
				langCode = "简体" + langCode;
			}

			listButton [i].GetComponentInChildren<Text> ().text = langCode;
			listButton [i].GetComponentInChildren<ButtonLanguageBehaviour> ().langInfo = listLanguageSupported [i];

			// Disable the button of culture is current culture
			if (LanguageManager.Instance.CurrentlyLoadedCulture == listLanguageSupported[i] && 
			    !MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorial) {
				listButton [i].interactable = false;
			}

			// After closing, every button is re-enabled and only the one at the index of the
			// currently loaded culture is disabled. If IndexOf returns -1, all buttons stay
			// enabled.
			listButton [i].onClick.AddListener (delegate() {
				OnTouchCloseButton ();
				for (int j = 0; j < listButton.Length; j++){
					listButton[j].interactable = true;
					if (j == listLanguageSupported.IndexOf(LanguageManager.Instance.CurrentlyLoadedCulture)){
						listButton[j].interactable = false;
					}
				}
			});
		}

		// In the tutorial, the current-language button was left enabled by the check above.
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorial) {
			SetInFirstTime();
		}
	}

	public void SetInFirstTime(){
				title.SetActive (false);
				close.SetActive (false);
				title2.SetActive (true);
				PlayerData.Current.HaveSelectLanguage = true;
	}
	public override void OnTouchCloseButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		// mEndAction takes priority after the hide. Without it, the options dialog is reopened and
		// refreshed only outside the first-time tutorial.
		hideWithAction(() => {
			destroy();
			if (mEndAction != null){
				mEndAction.Invoke();
			}
			else if (!MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorial){
				DialogOptionBehaviour dialog = AppManager.ShowDialog<DialogOptionBehaviour>("prefabs/simulation/DialogOption");
				dialog.Refresh();
			}
		});
	}
}
