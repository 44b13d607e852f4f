/*
 * Abstract base for the tappable power-up buttons. Subclasses supply init, activation on a board
 * object, select and cancel handling, animated movement and an alert animation. They share the
 * movement tuning, the selection flag and the home and description positions declared here.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public abstract class APowerUp : SimpleSpineButtonBehaviour 
{
    [SerializeField]
    public float speed;
    [SerializeField]
    public float acceleration;
    [SerializeField]
    public float max;
    public int mIndex;
    public string mDescription;

    protected bool mIsSelected;
    protected Vector3 mDestination;
    protected Vector3 mOriginalPosition;
    protected Vector3 mDescPosition;

    public abstract void Init(Vector3 despos, int index);
    public abstract void Activate(BoardObject boardObj);
    public abstract void ChooseBehaviour();
    protected abstract IEnumerator MoveToDestination(System.Action action);
    public abstract void speedUp();
    public abstract void reset();
    public abstract void alert();
}
