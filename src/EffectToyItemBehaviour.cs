using UnityEngine;

/// <summary>
/// Base of the toys: unlike the other effect items a toy is dropped on the ground of the garden
/// shown, not on a cat. A drop there uses one toy and hands the drop point to ActivateEffect; a
/// drop away from any garden returns the toy to the panel. The music box and the robot mouse do no
/// more than count for the toy missions: nothing else is said of them.
/// </summary>
public class EffectToyItemBehaviour : EffectItemBehaviour {

    protected override void endDragOnGround () {
        if (SimulationInstanceBehaviour.Instance.currentGarden == null) {
            endDragOnPanel ();
            return;
        }
        ActivateEffect (getWorldPosition (Input.mousePosition));
    }

    /// <summary>
    /// What the toy missions count this toy as (the music box, the robot mouse); a toy with its own
    /// class (beach ball, firework) leaves it None and posts its use itself.
    /// </summary>
    public MissionValue.ToyType toyType;

    protected virtual void ActivateEffect (Vector3 dropPosition) {
        substractQuatity (1);
        PanelItemBehaviour.Instance.UpdateTabQuantity ();
        if (toyType != MissionValue.ToyType.None) {
            endDragOnPanel ();
            EventDispatcher.Instance.PostEvent (EventID.OnToy, toyType);
        }
    }
}
