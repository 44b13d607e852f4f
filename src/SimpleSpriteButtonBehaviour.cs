/*
 * A plain touch target: while touchable, mouse-down and mouse-up fire touchEvent and releaseEvent,
 * and disableTouch or enableTouch gates both.
 */
using UnityEngine;
using UnityEngine.Events;

public class SimpleSpriteButtonBehaviour : MonoBehaviour
{
    public UnityEvent touchEvent;

    public UnityEvent releaseEvent;

    private bool IsTouchable = true;

    /// <summary>
    /// Adds to, rather than replaces, the listeners already on touchEvent, including Inspector
    /// ones.
    /// </summary>
    public void setOnTouch(UnityAction action)
    {
        touchEvent.AddListener(action);
    }

    void OnMouseDown()
    {
        if (IsTouchable)
        {
            touchEvent.Invoke();
        }
    }

    void OnMouseUp()
    {
        if (IsTouchable)
        {
            releaseEvent.Invoke();
        }
    }

    public void disableTouch()
    {
        IsTouchable = false;
    }

    public void enableTouch()
    {
        IsTouchable = true;
    }
}
