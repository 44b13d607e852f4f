/*
 * Feeding this potion makes the cat eat a dog potion, spends one unit and posts a bone toy event,
 * unless the carrot effect is active.
 */
using UnityEngine;

public class EffectDogPotionItemBehaviour : EffectItemBehaviour {

    protected override void AddEffect (MeowBehaviour meow) {
        if (meow.underCarrotEffect) {
            endDragOnPanel ();
            return;
        }
        meow.EatDogPotion ();
        substractQuatity (1);
        endDragOnPanel ();
        EventDispatcher.Instance.PostEvent (EventID.OnToy, MissionValue.ToyType.Bone);
    }
}
