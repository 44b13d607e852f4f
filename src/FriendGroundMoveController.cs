/*
 * Turns mouse drags on this object into calls on the FriendZoneController singleton: a press
 * records the world start point, a drag passes the offset from it, and a release ends the move.
 */
using UnityEngine;

public class FriendGroundMoveController : MonoBehaviour
{
    public bool dragable = true;

    private Vector3 startPos;

    void OnMouseDown()
    {
		if(!dragable) return;
		startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
	
    void OnMouseDrag()
    {
		// Drags are ignored while any dialog is open.
		if(AppManager.mCurrentActiveDialog != null) return;
		if(!dragable) return;
        var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The offset is measured from the press point, not the last frame, so move receives the
        // total displacement so far.
        pos -= startPos;
        // Horizontal offsets under 0.2 world units are dropped; for example, 0.15 makes no move.
        if (System.Math.Abs(pos.x) < 0.2f) return;
        Singleton<FriendZoneController>.Instance.move(pos);
    }

    void OnMouseUp()
    {
		if(!dragable) return;
        Singleton<FriendZoneController>.Instance.release();
    }
}
