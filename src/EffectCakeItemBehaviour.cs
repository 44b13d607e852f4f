/*
 * Feeding cake to a cat that is neither dirty nor under the carrot effect gives the item's Reward
 * and spends one unit.
 */
using UnityEngine;

public class EffectCakeItemBehaviour : EffectItemBehaviour {

    public RewardType Reward;

    protected override void AddEffect (MeowBehaviour meow) {
        if (meow.IsDirtyTime || meow.underCarrotEffect) {
            endDragOnPanel ();
            return;
        }

        // A cat already giving a gift gets the reward added to the player's acquired list; any
        // other cat switches to the gift state and gives it.
        if (meow.meowState == MeowState.GiveGift) {
            if (PlayerData.Current.rewardAcquired == null) {
                PlayerData.Current.rewardAcquired = new System.Collections.Generic.List<int> ();
            }
            PlayerData.Current.rewardAcquired.Add ((int) Reward);
        } else {
            meow.GetStateMachine ().ChangeState<MeowGiveGiftState> ().GiveGift (Reward);
        }
        substractQuatity (1);
        endDragOnPanel ();
    }
}
