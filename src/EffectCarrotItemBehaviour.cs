/*
 * Feeding a carrot makes the cat eat it and spends one unit, but is refused while the cat is dirty
 * or already under the dog or carrot effect.
 */
using UnityEngine;

public class EffectCarrotItemBehaviour : EffectItemBehaviour {

    protected override void AddEffect (MeowBehaviour meow) {
        if (meow.IsDirtyTime || meow.underDogEffect || meow.underCarrotEffect) {
            endDragOnPanel ();
            return;
        }
        meow.EatCarrot ();
        substractQuatity (1);
        EventDispatcher.Instance.PostEvent (EventID.OnToy, MissionValue.ToyType.Carrot);
        endDragOnPanel ();
    }
}
