/*
 * A Spine-animated touch target: while touchable, mouse-down and mouse-up fire touchEvent and
 * releaseEvent, and Start runs the inherited Init.
 */
using UnityEngine;
using UnityEngine.Events;

public class SimpleSpineButtonBehaviour : SpineAnimationBehaviour
{
    public UnityEvent touchEvent;

    public UnityEvent releaseEvent;

    private bool IsTouchable = true;

    /// <summary>
    /// Adds to, rather than replaces, the listeners already on touchEvent, including any set in the
    /// Inspector.
    /// </summary>
    public void setOnTouch(UnityAction action)
    {
        touchEvent.AddListener(action);
    }

    void Start()
    {
        Init();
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
