/*
 * Base for draggable panel items: it holds id, type and quantity, shows the count in a child Text
 * and runs a mouse-driven drag of a clone. Init caches the RectTransform, Text and CanvasGroup and
 * must run before the properties, quantity or raycast methods are used. beginDrag clones the item;
 * Update then polls the left button each frame, moving the clone through PanelItemBehaviour while
 * it is held and calling endDrag on release. endDrag uses flags set on the clone to choose panel,
 * donation or ground, and subclasses override those outcomes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    // public member
    public string mID;
    public int mQuatity;
    public string mType;
    /// <summary>
    /// Drop-result flags, read from the dragging clone by endDrag.
    /// </summary>
    public bool isDropOnPanel;
    public bool isDonated;
    public bool isEquiped;
    // protected member
    protected RectTransform rectTransform;
    protected Text text;
    public GameObject notice;
    protected CanvasGroup canvasGroup;

    protected Vector3 tempVec;
    protected bool isDrag;

    /// <summary>
    /// The clone made by beginDrag; after the drop, subclasses may reset it to this or to null.
    /// </summary>
    protected Item mDraggingItem;

    // properties
    public float mWidth
    {
        get
        {
            return rectTransform.sizeDelta.x;
        }
        set
        {
            // sizeDelta is a struct, so it is copied, changed and assigned back.
            tempVec = rectTransform.sizeDelta;
            tempVec.x = value;
            rectTransform.sizeDelta = tempVec;
        }
    }
    public Vector2 mPosition
    {
        get
        {
            return rectTransform.anchoredPosition;
        }
        set
        {
            rectTransform.anchoredPosition = value;
        }
    }
    public Vector3 mScale
    {
        get
        {
            return transform.localScale;
        }
        set
        {
            transform.localScale = value;
        }
    }

    Vector3 position = Vector3.zero;

    public virtual void Init()
    {
        rectTransform = GetComponent<RectTransform>();
        text = GetComponentInChildren<Text>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public virtual void Init(int quatity)
    {
        Init();
        mQuatity = quatity;
        updateQuatity();
    }

    protected virtual void Update()
    {
        if (isDrag)
        {
            // Only button 0 is checked; the frame it is released ends the drag.
            if (Input.GetMouseButton(0)) doDrag();
            else endDrag();
        }
    }

    protected virtual void beginDrag()
    {
        disableBlockRayCast();

        GameObject drag = Instantiate(this.gameObject);
        drag.transform.SetParent(PanelItemBehaviour.Instance.Holder);
        drag.transform.localScale = Vector3.one;
        // The last child is treated as the notice circle and hidden.
        drag.transform.GetChild(drag.transform.childCount - 1).gameObject.SetActive(false); // hide the notice circle

        mDraggingItem = drag.GetComponent<Item>();
        mDraggingItem.Init();
        mDraggingItem.disableBlockRayCast();
        mDraggingItem.notice.SetActive(false);

        // check if it is wearable item to change the sorting order
        MeshRenderer darkLayer = mDraggingItem.transform.GetChild(1).GetComponent<MeshRenderer>();
        // The second child's MeshRenderer, when present, is raised to sorting order 100.
        if (darkLayer != null)
        {
            darkLayer.sortingOrder = 100;
        }

        mDraggingItem.transform.localPosition = new Vector3(mDraggingItem.transform.position.x,
                                                            mDraggingItem.transform.position.y,
                                                            5);


        PanelItemBehaviour.Instance.currentDraggingObject = mDraggingItem;
        isDrag = true;
        
        Singleton<DialogVisitorAndFriendController>.Instance.DisableOpen();
    }

    protected virtual void doDrag()
    {
        PanelItemBehaviour.Instance.moveDraggingObject(getWorldPosition(Input.mousePosition));
    }

    protected virtual void endDrag()
    {        
        endReset();

		// A release before the scroll rect marked the drag as started cancels it and re-enables
		// the dialog.
		if(!PanelItemBehaviour.Instance.scrollRect.IsStartDrag) {
            Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
            destroyDragObject();
            return;
        }
        if(mDraggingItem.isDropOnPanel){

            if (SimulationInstanceBehaviour.Instance.DonateBox == null ||
                 SimulationInstanceBehaviour.Instance.DonateBox.gameObject.activeSelf == false)
            {
                Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
            }

            endDragOnPanel(); 
            return;
        }
        if(mDraggingItem.isDonated) { 
            endDragOnDonateBox(); 
            return; 
        }
        endDragOnGround();
        if (SimulationInstanceBehaviour.Instance.DonateBox == null ||
            SimulationInstanceBehaviour.Instance.DonateBox.gameObject.activeSelf == false)
        {
            Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
        }
    }

    /// <summary>
    /// Restores raycasts on this entry, re-enables scroll-rect dragging if needed and clears isDrag
    /// so Update stops.
    /// </summary>
    protected virtual void endReset()
    {
        enableBlockRayCast();
        
        if(!PanelItemBehaviour.Instance.scrollRect.IsDragable()) PanelItemBehaviour.Instance.scrollRect.enableDrag();
        isDrag = false;
    }

    protected virtual void endDragOnGround()
    {
        if (SimulationInstanceBehaviour.Instance.DonateBox == null ||
            SimulationInstanceBehaviour.Instance.DonateBox.gameObject.activeSelf == false)
        {
            Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
        }
    }

    protected virtual void endDragOnPanel()
    {
        Destroy(mDraggingItem.gameObject);

        PanelItemBehaviour.Instance.scrollRect.IsStartDrag = false;
    }

    /// <summary>
    /// Takes one from this item, hands the clone to the donate box and clears the references
    /// without destroying the clone.
    /// </summary>
    protected virtual void endDragOnDonateBox()
    {
        substractQuatity(1);
        SimulationInstanceBehaviour.Instance.DonateBox.donateItem(mDraggingItem);
        resetDragObject();
        PanelItemBehaviour.Instance.scrollRect.IsStartDrag = false;
    }

    protected virtual void resetDragObject()
    {
        mDraggingItem = null;
        PanelItemBehaviour.Instance.currentDraggingObject = null;
    }

    protected void destroyDragObject()
    {
        Destroy(mDraggingItem.gameObject);
    }

    public void disableBlockRayCast()
    {
        canvasGroup.blocksRaycasts = false;
    }

    public void enableBlockRayCast()
    {
        canvasGroup.blocksRaycasts = true;
    }

    public virtual void substractQuatity(int val)
    {
        mQuatity -= val;
        updateQuatity();
        updateStatus();
    }

    public void addQuatity(int val)
    {
        mQuatity += val;
        updateQuatity();
        updateStatus();
    }

    public void updateQuatity()
    {
        text.text = mQuatity.ToString();
    }

    protected virtual void updateStatus()
    {

    }
    
    /// <summary>
    /// z is forced to 0 so positions sit on the 2D plane; the shared position field is overwritten
    /// on each call.
    /// </summary>
    protected Vector3 getWorldPosition(Vector3 pos)
	{
		position = Camera.main.ScreenToWorldPoint(pos);
		position.z = 0;
		return position;
	}
}
