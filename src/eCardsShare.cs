/*
 * Panel that shows the selected card, captures a screen rectangle of it, saves the image and hands
 * the file to the native share sheet. Init pops the panel open, or shrinks and reopens it when it
 * is already showing, and stores the card and close callback. DoClose shrinks and hides it, then
 * runs that callback once. DOShare records the card, sets the caption through eCardsManager, and
 * calls Share, whose capture and save finish before the share action runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class eCardsShare : MonoBehaviour
{
    [Header("UI")]
    public Image UIImage;
    public Image UIBackground;
    public Image UIIconButton;
    private Action OnClose;

    [Header("Border")]
    public Transform Origin;
    public Transform Right;
    public Transform Top;

    protected bool IsTakingScreenShot = false;
    private Texture2D mCurrentTexture;
    private Texture2D mShareTexture;
    private string mPathTexture;

    public InputField TextInput;

    private eCardsTem currentCard;
    public Sprite[] iconButton;

    private bool _isClosing;

    public void Init(eCardsTem card, System.Action OnClose = null)
    {
        if (card.IsHaveMission)
        {
            // The button icon depends on whether the card has a mission.
            UIIconButton.sprite = iconButton[0];
        }
        else
        {
            UIIconButton.sprite = iconButton[1];
        }

        TextInput.text = string.Empty;

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            UIBackground.transform.localScale = Vector3.zero;
            // Killing the running tween first stops an older scale animation from fighting the new
            // one.
            UIBackground.transform.DOKill();
            UIBackground.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
            UIImage.sprite = card.UIImage.sprite;
        }
        else
        {
            UIBackground.transform.DOKill();
            // When the panel is already open, the sprite is swapped only after it has shrunk to
            // zero and before it grows back.
            UIBackground.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(delegate ()
            {
                gameObject.SetActive(true);
                UIBackground.transform.DOKill();
                UIBackground.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
                UIImage.sprite = card.UIImage.sprite;
            });
        }

        currentCard = card;
        // Stored at once, replacing any earlier callback without calling it.
        this.OnClose = OnClose;
    }

    public void DoClose()
    {
        // _isClosing makes repeat close requests during the 0.4 s animation do nothing.
        if (!_isClosing)
        {
            _isClosing = true;
            UIBackground.transform.DOKill();
            UIBackground.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(delegate ()
            {
                gameObject.SetActive(false);
                if (!ReferenceEquals(OnClose, null))
                {
                    OnClose();
                    // Cleared after use, so the callback runs at most once for each Init.
                    OnClose = null;
                }
                _isClosing = false;
            });
        }
    }

    public void DOShare()
    {
        int CardId = 0;
        // The sprite name is parsed as the card id, and a non-numeric name leaves CardId at 0.
        int.TryParse(UIImage.sprite.name, out CardId);
        AnalyticManager.Instance.SetECardEvent(CardId);

        Singleton<eCardsManager>.Instance.DoShare(!string.IsNullOrEmpty(TextInput.text) ? TextInput.text : string.Empty);
        Share(() =>
        {
            // mPathTexture is set inside Share's capture callback before this action runs.
            ShareApp.Share(ShareApp.ShareAppProvider.NATIVE, "", "", mPathTexture, "", false, true, false);
        }, true);
    }

    public void Share(System.Action action, bool needToSaveFile = true)
    {
        // IsTakingScreenShot stays set until the save, or the capture when no save is needed,
        // completes, and it drops overlapping requests.
        if (IsTakingScreenShot)
        {
            return;
        }

        if (currentCard.IsHaveMission)
        {
            EventDispatcher.Instance.PostEvent(EventID.OnCollect, "12.0");
        }

        IsTakingScreenShot = true;
        // The capture rectangle comes from the three border transforms.
        Rect rect = AppManager.getTextureRect(Origin, Right, Top, 1.0f);
        AppManager.Instance.TakeScreenshotRectWithReadPixel((Texture2D result) =>
        {
            // The previous share texture is destroyed before the new one replaces it.
            DestroyImmediate(mShareTexture, true);
            mShareTexture = null;
            mShareTexture = result;
            mPathTexture = getSharePath();
            if (needToSaveFile)
            {
                AppManager.Instance.SaveFile(mShareTexture, mPathTexture, delegate ()
                {
                    IsTakingScreenShot = false;
                    AppManager.SafeCall(action);
                });
            }
            else
            {
                IsTakingScreenShot = false;
                AppManager.SafeCall(action);
            }
        }, 1f, rect);
    }

    private string getSharePath()
    {
        // The file name includes numofshare, so the same count reuses the same file path.
        return GameUtils.SavePath + "/share" + PlayerData.Current.numofshare + ".png";
    }
}
