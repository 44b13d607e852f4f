/*
 * Shows an announcement dialog with a title, a message and one main button whose label and action
 * depend on the announcement type. The close button and the OK button each hide the dialog,
 * destroy it and only then run their stored action.
 */
using System.Collections;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class DialogForceUpdate : Dialog {
	public Text mTitle;
	public Text mDescription;
	public Text btnOkText;
	public RectTransform content;
	System.Action OkAction;
	System.Action CloseAction;
	RectTransform rect;
	#region implemented abstract members of Dialog

	protected override void Awake ()
	{
		base.Awake ();
		rect = GetComponent<RectTransform> ();
	}

	/// <summary>
	/// For "GAMEUPDATE" and "URL" the OK button runs ok; for any other type it runs close, so both
	/// buttons do the same thing.
	/// </summary>
	public void Show(string title, string message, string annoucementType, System.Action ok = null, System.Action close = null){
		mTitle.text = title;
		mDescription.text = message;
		StartCoroutine (UpdateSize ());
		if ( annoucementType == "GAMEUPDATE") {
			btnOkText.text = Singleton<GameText>.Instance.NEW_UPDATE_BUTTON_UPDATE_NOW;
			this.OkAction = ok;
			this.CloseAction = close;
		} else if (annoucementType == "URL"){
			btnOkText.text = "CHECK IT OUT";
			this.OkAction = ok;
			this.CloseAction = close;
		} else {
			btnOkText.text = Singleton<GameText>.Instance.TEXT_DIALOG_OK;
			this.OkAction = close;
			this.CloseAction = close;
		}
		btnOkText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
	}


	public override void OnTouchCloseButton()
	{
		hideWithAction(() => { destroy(); 
			AppManager.SafeCall(CloseAction);
		}); 

		Singleton<SoundController>.Instance.playButtonSound();
	}
	#endregion
	public void OnTouchOkButton()
	{
		hideWithAction(() => { destroy(); 
			AppManager.SafeCall(OkAction);
		}); 
		Singleton<SoundController>.Instance.playButtonSound();
	}

	IEnumerator UpdateSize(){
		// Waits until the end of the frame so the text has been laid out; a content height of 400
		// then gives a dialog height of 680.
		yield return new WaitForEndOfFrame ();
		rect.sizeDelta = new Vector2 (rect.rect.width, content.rect.height + 280f);
	}
}
