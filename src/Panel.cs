/*
 * A sliding inventory panel that moves between two anchored positions with DOTween tweens, shows a
 * count label and keeps track of the item being dragged. Init must run before any position, size
 * or movement member is used, because it caches the RectTransform that they all read. The label
 * shows the count reported by scrollRect, followed by "/" and a capacity that starts from
 * PlayerData.Current.capacity, unless unlimited storage has been purchased. Drop handling is an
 * empty virtual method here that subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Panel : MonoBehaviour, IDropHandler {
    /// <summary>
    /// Values start at 1, so the default value 0 of an unset State field matches none of the named
    /// states.
    /// </summary>
    public enum State
    {
        APPEAR = 1,
        DISAPPEAR,
        DISCONNECT
    }

    public Vector2 appearPosition, disappearPosition;
    public float moveMax = 0;
    public float moveSpeed;
    public float moveAceleration;
    public EventSystem eventSystem;
    public ScrollRectBehaviour scrollRect;
    public Transform Holder;

    /// <summary>
    /// currentNum holds the count last read from scrollRect and is what updateStatus prints.
    /// </summary>
    private int currentNum = 0, maxNum = 0;
    public Text status;

    [HideInInspector]
    public Item currentDraggingObject;

    protected RectTransform rectTransform;
    public State state;

    /// <summary>
    /// Starts from PlayerData.Current.capacity, and addMaxNum changes it without writing PlayerData
    /// back.
    /// </summary>
    protected int userMaxNum;
    /// <summary>
    /// Length in seconds of both the appear and the disappear tween.
    /// </summary>
    private float duration = 0.45f;

    /// <summary>
    /// Shared buffer that getWorldPosition overwrites on each call; callers get a copy because
    /// Vector3 is a struct.
    /// </summary>
    protected Vector3 position = Vector3.zero;

    public Vector2 mPosition {
        set { rectTransform.anchoredPosition = value; }
        get { return rectTransform.anchoredPosition; }
    }

    public Vector2 mSize {
        set { rectTransform.sizeDelta = value; }
        get { return rectTransform.sizeDelta; }
    }

    /// <summary>
    /// updateStatus runs twice: the first time with whatever userMaxNum held before, the second
    /// time with the capacity. The state is set to DISAPPEAR, but the panel is not moved.
    /// </summary>
    public virtual void Init() {
        rectTransform = GetComponent<RectTransform>();

        updateCurrentNumOfItemText();

        userMaxNum = PlayerData.Current.capacity;
        updateStatus();
        state = State.DISAPPEAR;
    }

    public void appear() {
        if (!gameObject.activeInHierarchy) {
            gameObject.SetActive(true);
        }
        moveSpeed = 0;
        state = State.APPEAR;
        // Killing the running tween without completing it stops an unfinished disappear tween from
        // reaching OnDisappearDone and deactivating the panel that is now opening.
        rectTransform.DOKill();
        rectTransform.DOAnchorPos(appearPosition, duration).SetEase(Ease.InOutQuart);
    }

    public void disappear() {
        moveSpeed = 0;
        state = State.DISAPPEAR;
        rectTransform.DOKill();
        // The panel stays active until this tween completes, and it uses DOTween's default ease.
        rectTransform
            .DOAnchorPos(disappearPosition, duration)
            .OnComplete(OnDisappearDone);
    }

    void OnDisappearDone() {
        GameConsts.IsClosingPanelItem = false;
        gameObject.SetActive(false);
    }

    public bool IsOpening() {
        return state == State.APPEAR;
    }

	/// <summary>
	/// Snaps to the hidden position at once, without killing any running tween or changing state.
	/// </summary>
	public void goback() {
		rectTransform.anchoredPosition = disappearPosition;
	}

    public virtual void OnDrop(PointerEventData eventData) {
	}

    protected Vector3 getWorldPosition(Vector3 pos) {
        // The mouse position has z 0, so z is flattened to 0 afterwards.
        position = Camera.main.ScreenToWorldPoint(pos);
        position.z = 0;
        return position;
    }

    public void moveDraggingObject(Vector3 position) {
        currentDraggingObject.transform
            .position = position;
        // Keeps the local x and y but forces the local z to 5 after the world position is set.
        currentDraggingObject.transform.localPosition = new Vector3(
            currentDraggingObject.transform.localPosition.x,
            currentDraggingObject.transform.localPosition.y,
            5);

        if (scrollRect.IsDragable()) {
            // When the item rises above the panel's y plus mSize.y / 200, list scrolling is turned
            // off. For example, with a height of 400 the limit is 2 world units above the panel.
            if (currentDraggingObject.transform.position.y > transform.position.y + mSize.y / 200) {
                scrollRect.disableDrag();
            }
        }
    }

    public void updateCurrentNumOfItemText() {
		currentNum = scrollRect.getNumOfItemInList();
        updateStatus();
    }

    /// <summary>
    /// For example, 12 items with capacity 30 shows "12/30", and with unlimited storage it shows
    /// "12".
    /// </summary>
    protected void updateStatus() {
		if (PlayerData.Current.HavePurchasedUnlimitStorage) {
			status.text = "" + currentNum;
		} else {
			status.text = "" + currentNum + "/" + userMaxNum;
		}
    }

    /// <summary>
    /// Negative values lower the capacity, and no clamp is applied.
    /// </summary>
    public void addMaxNum(int val) {
        userMaxNum += val;
        updateStatus();
    }

    public int getMaxNum() {
        return userMaxNum;
    }

    public void updateMaxNum() {
        userMaxNum = PlayerData.Current.capacity;
        updateStatus();
    }
}
