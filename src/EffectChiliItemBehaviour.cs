/*
 * Feeding a chili makes the cat eat it and spends one unit; a cat under the carrot effect refuses
 * it and the item returns to the panel.
 */
using UnityEngine;

public class EffectChiliItemBehaviour : EffectItemBehaviour {

    protected override void AddEffect (MeowBehaviour meow) {
        if (meow.underCarrotEffect) {
            endDragOnPanel ();
            return;
        }
        meow.EatChili ();
        substractQuatity (1);
        EventDispatcher.Instance.PostEvent (EventID.OnToy, MissionValue.ToyType.Chili);
        endDragOnPanel ();
    }
}
