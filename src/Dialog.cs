/*
 * Base for popup dialogs, each placed under a parent object that holds the Canvas and is what gets
 * shown, hidden and destroyed. Enabling the dialog registers it as AppManager's current active
 * dialog. When useTween is set, enabling also slides it from disappearPosition to idlePosition or
 * scales it up from zero. Hiding plays the reverse tween and then runs a one-shot action stored by
 * hideWithAction; when tweening is off, it plays the Animator's disappear state instead.
 * Subclasses fill in Init, which Start calls after the Animator is fetched, and the close and
 * back-key handlers.
 */
using UnityEngine;

using DG.Tweening;

public class Dialog : MonoBehaviour
{
    public enum DialogAppearStyle
    {
        MoveTo,
        ScaleTo
    }

    protected enum State
    {
        APPEAR,
        IDLE,
        DISAPPEAR
    }


    public const string APPEAR_ANIM_NAME = "appear";
    public const string DISAPPEAR_ANIM_NAME = "disappear";
    public const string IDLE_ANIM_NAME = "idle";
    public const string DISABLE_ANIM_NAME = "disable";

    protected Animator mAnimator;
    protected System.Action mAction = null;
    protected System.Action mEndAction = null;

    private RectTransform rectTransform = null;

    [Header("Use Tween")]
    public bool useTween;
    public DialogAppearStyle style;
    public Vector2 idlePosition = Vector2.zero;
    public Vector2 disappearPosition;

    private Ease appearEase = Ease.OutBack;
    private Ease disappearEase = Ease.InBack;

    protected State state;

    float duration = 0.5f;
    public bool GlobalScale = true;

    protected virtual void Awake()
    {
        if (GlobalScale)
        {
            // Scales the parent rather than this object, so the tweens that set this transform's
            // scale can keep working between 0 and 1.
            transform.parent.localScale *= GameModel.Instance.GlobalScale;
        }
        rectTransform = GetComponent<RectTransform>();
        if (useTween)
        {
            // With tweening, the layout position from the scene becomes the point the dialog
            // slides in from and back out to, and idlePosition is where it rests.
            disappearPosition = rectTransform.anchoredPosition;
        }
    }

    // Use this for initialization
    protected virtual void Start()
    {
        mAnimator = GetComponent<Animator>();
        Init();
    }

    protected virtual void Init()
    {

    }

    public void PlayAnim(string animname)
    {
        if (mAnimator != null)
            mAnimator.Play(animname);
    }

    public void setAction(System.Action action)
    {
        this.mEndAction = action;
    }

    public virtual void hideWithAction(System.Action action)
    {
        // Replaced on each call; CallbackAction runs it once and clears it, so a later hide does
        // not repeat an earlier action.
        mAction = action;
        Singleton<SoundController>.Instance.playDialogSound();

        if (useTween)
        {
            if (style == DialogAppearStyle.MoveTo)
            {
                rectTransform.
                    DOAnchorPos(disappearPosition, duration).SetEase(disappearEase).
                    OnComplete(CallbackAction);
            }
            else
            {
                transform.
                    DOScale(Vector3.zero, duration).SetEase(disappearEase).
                    OnComplete(CallbackAction);
            }

        }
        else
        {
            // On this path nothing here calls CallbackAction, so the stored action runs only if
            // something else calls it.
            mAnimator.Play(DISAPPEAR_ANIM_NAME);
        }
    }

    public void Hide()
    {
        // Same hide as hideWithAction but leaves mAction as it was, so an action stored earlier
        // still runs when the tween completes.
        Singleton<SoundController>.Instance.playDialogSound();

        if (useTween)
        {
            if (style == DialogAppearStyle.MoveTo)
            {
                rectTransform.
                    DOAnchorPos(disappearPosition, duration).SetEase(disappearEase).
                    OnComplete(CallbackAction);
            }
            else
            {
                transform.
                    DOScale(Vector3.zero, duration).SetEase(disappearEase).
                    OnComplete(CallbackAction);
            }

        }
        else
        {
            mAnimator.Play(DISAPPEAR_ANIM_NAME);
        }
    }

    public virtual void enable()
    {
        transform.parent.gameObject.SetActive(true);

        Singleton<SoundController>.Instance.playDialogSound();
    }

    protected virtual void OnEnable()
    {
        // Set on every enable, so the most recently shown dialog is the one AppManager tracks.
        AppManager.mCurrentActiveDialog = this;
        if (useTween)
        {
            if (style == DialogAppearStyle.MoveTo)
            {
                // Jumps to the start pose first so each enable replays the full appear tween.
                rectTransform.anchoredPosition = disappearPosition;
                rectTransform.
                    DOAnchorPos(idlePosition, duration).SetEase(appearEase);
            }
            else
            {
                transform.localScale = Vector3.zero;
                transform.
                    DOScale(Vector3.one, duration).SetEase(appearEase);
            }

        }
    }

    public virtual void disable()
    {
        transform.parent.gameObject.SetActive(false);
    }

    protected virtual void OnDisable()
    {
        // Clears the reference only if it still points here, so a dialog shown later stays
        // registered.
        if (AppManager.mCurrentActiveDialog == this)
            AppManager.mCurrentActiveDialog = null;
    }

    public virtual void destroy()
    {
        if (AppManager.mCurrentActiveDialog == this)
            AppManager.mCurrentActiveDialog = null;

        // Destroys the parent, taking the Canvas and this dialog with it.
        Destroy(transform.parent.gameObject);

    }

    public bool IsActive()
    {
        return this.transform.parent.gameObject.activeSelf;
    }

    public virtual void CallbackAction()
    {
        if (mAction != null)
        {
            mAction();
            mAction = null;
        }
    }

    public virtual void OnTouchCloseButton()
    {

    }

    public virtual void OnTouchBackKey()
    {
        OnTouchCloseButton();
    }

    public void ChangeSortingOrder(int value)
    {
        this.transform.parent.GetComponent<Canvas>().sortingOrder = value;
    }

    public void ChangeSortingName(string name)
    {
        this.transform.parent.GetComponent<Canvas>().sortingLayerName = name;
    }
}
