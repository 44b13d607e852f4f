/*
 * Alert popup with a title, a message and one OK label. Show fills the texts in the ChaleOne font
 * and stores the OK and close callbacks. Each button plays the hide, then destroys the dialog and
 * runs the matching callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogAlert : Dialog
{
    public Text mTitle;
    public Text mDescription;

    public Text btnOkText;

    private System.Action OkAction;
    private System.Action CloseAction;

    public void Show(string title, string message, System.Action ok = null, System.Action close = null, string oktxt = "OK")
    {
        mTitle.text = title;
        mTitle.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        mDescription.text = message;
        mDescription.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        OkAction = ok;
        CloseAction = close;

        btnOkText.text = oktxt;
        btnOkText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
    }

    public override void OnTouchCloseButton()
    {
        // The callback runs only when the hide finishes, after destroy has been requested.
        hideWithAction(() =>
        {
            destroy();
            AppManager.SafeCall(CloseAction);
        });

        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnTouchOkButton()
    {
        hideWithAction(() =>
        {
            destroy();
            AppManager.SafeCall(OkAction);
        }
        );

        Singleton<SoundController>.Instance.playButtonSound();
    }
}
