/*
 * Feeding this item makes the cat eat it and spends one unit; a cat that is already exotic or
 * under the dog or carrot effect refuses it.
 */
using UnityEngine;

public class EffectExoticItemBehaviour : EffectItemBehaviour {

    protected override void AddEffect (MeowBehaviour meow) {
        if (meow.isExotic || meow.underDogEffect || meow.underCarrotEffect) {
            endDragOnPanel ();
            return;
        }
        meow.EatExotic ();
        substractQuatity (1);
        endDragOnPanel ();
        EventDispatcher.Instance.PostEvent (EventID.OnToy, MissionValue.ToyType.Chocolate);
    }
}
