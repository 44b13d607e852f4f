/*
 * Base for panel items that act when dropped on a cat: a pointer press starts the drag and hides
 * the item's notice, and a drop over an object tagged cat passes that cat to AddEffect, which
 * subclasses override. A drop anywhere else, or on a dirty cat, returns the item to the panel.
 * Spending quantity refreshes the panel's totals, and a status update removes the item from the
 * scroll list once its quantity reaches zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EffectItemBehaviour : Item, IPointerDownHandler {

    protected virtual void AddEffect (MeowBehaviour meow) {

    }

    protected override void endDragOnGround () {
        EffectItemBehaviour temp = (EffectItemBehaviour) mDraggingItem;
        Vector3 f = temp.transform.position;
        // Casts the ray at the item's own position so it hits the object under the
        // drop.
        f.z = 10;

        RaycastHit2D hit = Physics2D.Raycast (f, Vector2.zero);
        if (hit.collider == null || hit.transform.tag != "cat") {
            endDragOnPanel ();
            return;
        }
        MeowBehaviour meow = hit.transform.GetComponent<MeowBehaviour> ();
        if (!meow.IsDirtyTime) {
            AddEffect (meow);
            PanelItemBehaviour.Instance.UpdateTabQuantity ();
        } else {
            endDragOnPanel ();
        }
    }

    public void OnPointerDown (PointerEventData eventData) {
        beginDrag ();
        if (notice.activeSelf) {
            notice.SetActive (false);
            // The saved notice flag is reset only when this id already has an entry in the table.
            if (PlayerData.Current.listEffectNotice.ContainsKey (mID)) {
                PlayerData.Current.listEffectNotice[mID] = 0;
            }
        }
    }

    protected override void updateStatus () {
        if (mQuatity <= 0) {
            PanelItemBehaviour.Instance.scrollRect.removeEffectFromList (this);
        } else {
            PanelItemBehaviour.Instance.scrollRect.updateEffect (mID, mQuatity);
        }
    }
    public override void substractQuatity (int val) {
        base.substractQuatity (val);
        PanelItemBehaviour.Instance.scrollRect.updateNumOfItem ();
    }

}
