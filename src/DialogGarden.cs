/*
 * Shows a plain dialog with OK and close buttons. Either button plays the sound, animates the
 * dialog out, destroys it, then runs the matching callback that Show stored.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;

public class DialogGarden : Dialog
{
	Action OkAction;
	Action CloseAction;

	/// <summary>
	/// Both callbacks default to null, and Show must be called before a button is pressed for them
	/// to run.
	/// </summary>
	public void Show(Action ok = null, Action close = null)
	{
		OkAction = ok;
		CloseAction = close;
	}

	public override void OnTouchCloseButton()
	{
		hideWithAction(() =>
		               {
			destroy();
			AppManager.SafeCall(CloseAction);
		});
		Singleton<SoundController>.Instance.playButtonSound();
	}

	public void OnTouchOkButton() {
		hideWithAction(() =>
		               {
			destroy();
			AppManager.SafeCall(OkAction);
		});
		Singleton<SoundController>.Instance.playButtonSound();
	}
}
