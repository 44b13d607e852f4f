/*
 * Feeding candy makes the cat eat it with no check of its state, spends one unit and posts a candy
 * toy event.
 */
using UnityEngine;

public class EffectCandyItemBehaviour : EffectItemBehaviour {

    protected override void AddEffect (MeowBehaviour meow) {
        meow.EatCandy ();
        substractQuatity (1);
        endDragOnPanel ();
        EventDispatcher.Instance.PostEvent (EventID.OnToy, MissionValue.ToyType.Candy);

    }
}
