using UnityEngine;

/// <summary>
/// Base of the toys: unlike the other effect items a toy is dropped on the ground of the garden
/// shown, not on a cat. A drop there uses one toy and hands the drop point to ActivateEffect; a
/// drop away from any garden returns the toy to the panel.
/// </summary>
public class EffectToyItemBehaviour : EffectItemBehaviour {

    protected override void endDragOnGround () {
        if (SimulationInstanceBehaviour.Instance.currentGarden == null) {
            endDragOnPanel ();
            return;
        }
        ActivateEffect (getWorldPosition (Input.mousePosition));
    }

    protected virtual void ActivateEffect (Vector3 dropPosition) {
        substractQuatity (1);
        PanelItemBehaviour.Instance.UpdateTabQuantity ();
    }
}
