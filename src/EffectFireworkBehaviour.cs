/*
 * Dropping this toy takes a firework shooter from the global object pool, places it at the drop
 * point on the z 0 plane and posts a firework toy event.
 */
using UnityEngine;

public class EffectFireworkBehaviour : EffectToyItemBehaviour {
    public override void Init () {
        base.Init ();
    }
    protected override void endDragOnGround () {
        base.endDragOnGround ();
    }
    protected override void ActivateEffect (Vector3 dropPosition) {
        base.ActivateEffect (dropPosition);
        dropPosition.z = 0;
        GameObject g = Singleton<GlobalObjectPool>.Instance.getFromPool (GlobalObjectPool.objectsIndex.fireworkShooter, true);
        // A Unity exception while showing the shooter is caught, so the item still returns to the
        // panel and the event is still posted.
        try {
            g.gameObject.SetActive (true);
            g.transform.position = dropPosition;
        } catch (UnityException) {
        }
        endDragOnPanel ();
        EventDispatcher.Instance.PostEvent (EventID.OnToy, MissionValue.ToyType.Firework);
    }
}
