/*
 * Nickname editor. Show puts the current name, or the default nickname if none is given, into the
 * input field and keeps it for restoring. Edits pass through SocialController's word filter as
 * each word ends and when editing finishes, and names under four characters fall back to the kept
 * name. The close, no and yes buttons all act the same way: after the hide they destroy the
 * dialog, save the field's text and run the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogChangeNickName : Dialog
{
    public Text mTitle;
    public InputField mInputField;
    public Text mHint;

    public Text btnYesText;

    private System.Action callback;

    private string oldName = null;
    private string previousName;

    protected override void Init()
    {
        base.Init();

        mTitle.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        mInputField.textComponent.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        btnYesText.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);

        mTitle.text = Singleton<GameText>.Instance.TEXT_DIALOG_CHANGE_NICKNAME_TITLE;
        mHint.text = Singleton<GameText>.Instance.TEXT_DIALOG_CHANGE_NICKNAME_MESSAGE;
    }

    public void Show(string message, System.Action callback = null, string yestext = "Okie")
    {
        if (string.IsNullOrEmpty(message))
            message = Singleton<GameText>.Instance.TEXT_DEFAULT_NICKNAME;

        mInputField.text = message;
        // Put back by OnFinishEditText when the edited text is too short.
        oldName = message;
        this.callback = callback;

        btnYesText.text = yestext;
    }

    public override void OnTouchCloseButton()
    {
        hideWithAction(() =>
        {
            destroy();
            ChangeNickName();

            AppManager.SafeCall(callback);
        });

        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnTouchNoButton()
    {
        hideWithAction(() =>
        {
            destroy();
            ChangeNickName();

            AppManager.SafeCall(callback);
        }
        );

        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnTouchYesButton()
    {
        hideWithAction(() =>
        {
            destroy();
            ChangeNickName();

            AppManager.SafeCall(callback);
        });

        Singleton<SoundController>.Instance.playButtonSound();
    }

    void ChangeNickName()
    {
        // Stored in PlayerPrefs and saved before the server call, so the local name is kept even
        // if that call throws.
        PlayerPrefs.SetString("FBName", mInputField.text);
        PlayerPrefs.SetInt("CHANGE_NICK_NAME", 1);
        PlayerPrefs.Save();
        // Any exception from the SocialController call is swallowed, so the callers' callback
        // still runs afterwards.
        try
        {
            MonoSingleton<SocialController>.Instance.ChangeNickName(mInputField.text, () =>
            {

            });
        }
        catch
        {

        }
    }

    public void OnEditText()
    {
        // Filters only when the last typed character is a space, that is once a word has been
        // ended.
        if (!string.IsNullOrEmpty(mInputField.text) && mInputField.text.ToCharArray()[mInputField.text.Length - 1] == ' ')
            mInputField.text = MonoSingleton<SocialController>.Instance.FilterBadWord(mInputField.text);
    }

    public void OnFinishEditText()
    {
        if (!string.IsNullOrEmpty(mInputField.text))
            mInputField.text = MonoSingleton<SocialController>.Instance.FilterBadWord(mInputField.text);

        // Example: "Bob" (3 characters) is replaced by the kept name; an empty field is replaced
        // too, as its length is 0.
        if (mInputField.text.Length < 4)
            mInputField.text = oldName;
    }
}
