/*
 * Adds an equipped outcome to the item drag: endDrag checks isEquiped before the panel, donation
 * and ground cases, and endDragOnEquipped is an empty hook for subclasses.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EquipableItem : Item
{
    protected override void endDrag()
    {
        endReset();
        if (!PanelItemBehaviour.Instance.scrollRect.IsStartDrag)
        {
            destroyDragObject();
            return;
        }
        if (mDraggingItem.isEquiped) { endDragOnEquipped(); return; }
        if (mDraggingItem.isDropOnPanel) { endDragOnPanel(); return; }
        if (mDraggingItem.isDonated) { endDragOnDonateBox(); return; }
        endDragOnGround();
    }

    protected virtual void endDragOnEquipped()
    {

    }
}
