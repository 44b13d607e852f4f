/*
 * Flies a pooled coin effect from its child's position to the coin HUD with a DOTween move. It
 * then plays the disappear animation, adds one coin and plays the coin sound.
 */
using UnityEngine;
using DG.Tweening;

public class CoinCollectBehaviour : MonoBehaviour {
    public Animator animator;
    public Vector3 targetPosition;

    bool isFlying = false;

    float timer = 0;
    [HideInInspector]
    public Vector3 startTargetPos = Vector3.zero;

    void Awake () {
		// The target is the coin HUD position flattened to z 0 and moved 0.5 to the left.
		targetPosition = SimulationInstanceBehaviour.Instance.coinHUD.transform.position;
        targetPosition.z = 0;
        targetPosition.x -= 0.5f;
        startTargetPos = targetPosition;
    }

	void Start(){}

    // Update is called once per frame
	void Update () {
        // Runs once after each Reset: it snaps to the child's position, starts fly_up at a random
        // normalized time and tweens to the target over 1.5 seconds.
        if (isFlying == false)
        {
            isFlying = true;
            transform.position = transform.GetChild(0).position;
            animator.Play("fly_up", -1, Random.Range(0f, 1f));
            transform.DOMove(targetPosition, 1.5f).OnComplete(OnFinishFly);
        }
	}

    void OnFinishFly()
    {
        // In the simulation scene the flight ends with no animation, coin or sound.
        if(GameUtils.IsInSimulationScene()) return;

        animator.Play("disappear", -1, 0);
        SimulationInstanceBehaviour.Instance.bonusCoin(1);
        Singleton<SoundController>.Instance.playSound((int)SoundCustomUIType.Coin);
    }

    public void OnFinishDisappear()
    {
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        isFlying = false;
    }

    public void ReturnPool()
    {
        MonoSingleton<EffectPool>.Instance.returnToPool(this.gameObject, EffectPool.effectsIndex.coin);
    }
}
