/*
 * Feeding this item to a cat makes it eat a big potion and spends one unit, unless the cat's big
 * scale count has reached 5.
 */
using UnityEngine;

public class EffectBigPotionItemBehaviour : EffectItemBehaviour {

    protected override void AddEffect (MeowBehaviour meow) {
        if (meow.bigScaleTimes >= 5) {
            endDragOnPanel ();
            return;
        }

        meow.EatBigPotion ();
        substractQuatity (1);
        endDragOnPanel ();
        EventDispatcher.Instance.PostEvent (EventID.OnToy, MissionValue.ToyType.GiantDonut);
    }
}
