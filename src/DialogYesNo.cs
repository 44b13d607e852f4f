/*
 * Yes/no confirmation dialog: Show fills the title, message and button labels and stores up to
 * three callbacks; each button plays a sound at once and, inside the hide callback, destroys the
 * dialog and runs its own callback through AppManager.SafeCall.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DialogYesNo : Dialog
{
	public Text mTitle;
	public Text mDescription;
    public Text btnNoText;
    public Text btnYesText;

    System.Action YesAction;
	System.Action NoAction;
	System.Action CloseAction;
	
	protected override void Init ()
	{
		base.Init ();
		mTitle.font = Singleton<FontManager>.Instance.GetFont (FontType.ChaleOne);
		mDescription.font = Singleton<FontManager>.Instance.GetFont (FontType.ChaleOne);
        btnNoText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        btnYesText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
	}

    /// <summary>
    /// Labels default to YES and NO, and every callback defaults to null.
    /// </summary>
    public void Show(string title, string message, System.Action yes = null, System.Action no = null, System.Action close = null, string yestext="YES", string notext="NO")
	{
		mTitle.text = title;
		mDescription.text = message;
		YesAction = yes;
		NoAction = no;
		CloseAction = close;
        btnNoText.text = notext;
        btnYesText.text = yestext;
    }

	public override void OnTouchCloseButton ()
	{
		hideWithAction (delegate
		{
			// The dialog is destroyed before the callback runs, so the callback should not depend
			// on it.
			destroy ();
			AppManager.SafeCall (CloseAction);
		});
		Singleton<SoundController>.Instance.playButtonSound();
	}

    public void OnTouchNoButton()
	{
		hideWithAction (delegate
		{
			destroy ();
			AppManager.SafeCall (NoAction);
		});
		Singleton<SoundController>.Instance.playButtonSound();
	}

	public void OnTouchYesButton ()
	{
		hideWithAction (delegate
		{
			destroy ();
			AppManager.SafeCall (YesAction);
		});
		Singleton<SoundController>.Instance.playButtonSound();
	}
}
