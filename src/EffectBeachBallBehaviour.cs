/*
 * Dropping this toy spawns a ball item from a prefab at the drop point on the z 0 plane, then
 * posts a ball toy event.
 */
using UnityEngine;

public class EffectBeachBallBehaviour : EffectToyItemBehaviour {
    protected override void ActivateEffect (Vector3 dropPosition) {
        base.ActivateEffect (dropPosition);
        GameObject g = Instantiate (Resources.Load ("prefabs/items/BallItem")) as GameObject;
        dropPosition.z = 0;
        g.transform.position = dropPosition;
        g.SetActive (true);
        endDragOnPanel ();
        EventDispatcher.Instance.PostEvent (EventID.OnToy, MissionValue.ToyType.Ball);
    }
}
