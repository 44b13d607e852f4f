/*
 * Makes a sprite act as a button. Pressing tweens its colour to pressedColor over 0.2 seconds with
 * DOTween and fires OnTouchEvent at once. Releasing tweens back to normalColor and fires
 * OnReleaseEvent only after that tween completes. OnMouseDown and OnMouseUp need a collider on the
 * object. After disableTouch, both handlers return early until enableTouch is called.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class SpriteButtonBehaviour : MonoBehaviour
{

    public Color normalColor;
    public Color pressedColor;
    public UnityEvent OnTouchEvent;
    public UnityEvent OnReleaseEvent;

    private SpriteRenderer spriteRenderer;
    private float duration = 0.2f;
    private bool isDisable;

    // Use this for initialization
    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnMouseDown()
    {
        if (isDisable)
        {
            return;
        }

        if (spriteRenderer != null)
        {
            spriteRenderer.DOColor(pressedColor, duration);
        }
        OnTouchEvent.Invoke();
    }

    private void OnMouseUp()
    {
        if (isDisable)
        {
            return;
        }

        if (spriteRenderer != null)
        {
            // Without a SpriteRenderer no tween runs, so OnReleaseEvent never fires.
            spriteRenderer.DOColor(normalColor, duration).OnComplete(OnTweenDone);
        }
    }

    private void OnTweenDone()
    {
        OnReleaseEvent.Invoke();
    }

    public void enableTouch()
    {
        isDisable = false;
    }

    public void disableTouch()
    {
        isDisable = true;
    }
}
