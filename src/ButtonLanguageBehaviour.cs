/*
 * Switches the game's language when a language button is pressed. It changes the localization
 * manager, reloads game text, stores the code under "LANG_CODE" in PlayerPrefs, refreshes the
 * simulation scene and passes a matching code to GetSocial.
 */
using UnityEngine;
using SmartLocalization;

public class ButtonLanguageBehaviour : MonoBehaviour {
	public SmartCultureInfo langInfo;

	public void OnChangeLanguage(){
		LanguageManager.Instance.ChangeLanguage (langInfo);
		Singleton<GameText>.Instance.ReloadText ();
		PlayerPrefs.SetString ("LANG_CODE", langInfo.languageCode);
		PlayerPrefs.Save ();
		if ( MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorial ) {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.black.turnOff();
			MonoSingleton<SimulationInstanceBehaviour>.Instance.ShowFirstTimesTutorial();
		}
		MonoSingleton<SimulationInstanceBehaviour>.Instance.LoadLanguage ();
		// Arabic and Vietnamese fall back to "en" for GetSocial, and the two Chinese codes are
		// mapped to "zh-Hant" and "zh-Hans".
		if (langInfo.languageCode != "ar" && langInfo.languageCode != "vi") {
			if (langInfo.languageCode == "zh-CHT") {
				GetSocialSdk.Core.GetSocial.SetLanguage ("zh-Hant");
			} else if (langInfo.languageCode == "zh-CHS") {
				GetSocialSdk.Core.GetSocial.SetLanguage ("zh-Hans");
			} else {
				GetSocialSdk.Core.GetSocial.SetLanguage (langInfo.languageCode);
			}
		}
		else {
			GetSocialSdk.Core.GetSocial.SetLanguage ("en");
		}
	}
}
