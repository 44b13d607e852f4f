/*
 * Moves a pooled coin, diamond, fish or XP effect along a curve to a target, then puts it back in
 * the global pool that matches its typeEffect. SetFly or SetFlyTo builds the curve from the
 * current position and sets the state to Fly. Update then advances the curve parameter each frame
 * until it reaches 1. A three-second timer started on enable returns the object to the pool even
 * if no flight finishes.
 */
using UnityEngine;
using System.Collections;
using System;

public class FlyToTargetBehaviour : MonoBehaviour
{

    public enum State
    {
        Ready,
        Fly
    }

    /// <summary>
    /// With multipleSpeed at 1, timecount grows by 1.5 per second, so a flight takes about 0.67
    /// seconds.
    /// </summary>
    float speed = 1.5f;
	public float multipleSpeed = 1f;
    public Vector3 targetPosition;
    public Action onFlyDone;
    public TypeEffect typeEffect;
    public bool IsScale = false;
    private CurvePath curvePath;
    private float timecount;
    private State state;
    [SerializeField] private TrailRenderer trailChil;
    private SpriteRenderer sprite;
    [SerializeField] private Sprite[] RandomSprite;

    private void Awake()
    {
        curvePath = new CurvePath();
        state = State.Ready;
        if (GetComponentInChildren<SpriteRenderer>() != null)
        {
            sprite = GetComponentInChildren<SpriteRenderer>();
        }
    }

    private void Update()
    {
        if (state == State.Fly)
        {
            UpdateFly();
        }
    }

    private void OnEnable()
    {
        if (sprite != null && RandomSprite.Length > 0)
        {
            sprite.sprite = RandomSprite[UnityEngine.Random.Range(0, RandomSprite.Length)];
        }
        transform.localScale = new Vector3(1, 1, 1);
        StartCoroutine(ReturnToPoolAfter(3));
    }

    void UpdateFly()
    {
        if (timecount >= 1)
        {
            timecount = 0;
            state = State.Ready;
            trailChil.enabled = false;
            Singleton<SoundController>.Instance.playSound(65);
            ReturnToPool();
        }
        else
        {
            timecount += Time.smoothDeltaTime * speed * multipleSpeed;
            Vector3 oldPos = transform.position;
            Vector3 newPos = curvePath.CalculateBezierPoint(timecount);
            Vector3 p = newPos - oldPos;
            // Turns the object to face along the step it just took; the 90-degree offset makes its
            // up axis point forward.
            float r = Mathf.Atan2(p.y, p.x) * Mathf.Rad2Deg;
            transform.localRotation = Quaternion.Euler(0f, 0f, r - 90f);
            transform.position = newPos;
            if (IsScale)
            {
                // Shrinks by 0.01 per frame rather than per second, so the total shrink depends on
                // how many frames the flight lasts.
                transform.localScale = new Vector3(transform.localScale.x - 0.01f, transform.localScale.y - 0.01f, 1);
            }
        }
    }

    void ReturnToPool()
    {
        // Stops the three-second timer so an object that has landed is not returned a second time.
        StopAllCoroutines();
        switch (typeEffect)
        {
            case TypeEffect.Coin:
                GlobalObjectPool.Instance.returnToPool(this.gameObject, GlobalObjectPool.objectsIndex.coinFly);
                break;
            case TypeEffect.Diamonds:
                GlobalObjectPool.Instance.returnToPool(this.gameObject, GlobalObjectPool.objectsIndex.diamondFly);
                break;
            case TypeEffect.Fish:
                GlobalObjectPool.Instance.returnToPool(this.gameObject, GlobalObjectPool.objectsIndex.fish);
                break;
            case TypeEffect.Xp:
                GlobalObjectPool.Instance.returnToPool(this.gameObject, GlobalObjectPool.objectsIndex.xp);
                break;
            default:
                // Any other type goes back to the coin pool.
                GlobalObjectPool.Instance.returnToPool(this.gameObject, GlobalObjectPool.objectsIndex.coinFly);
                break;
        }
    }

    IEnumerator ReturnToPoolAfter(float sec)
    {
        yield return new WaitForSeconds(sec);
        ReturnToPool();
    }
    public void SetFly()
    {
        // The curve starts where the object stands now, so it must be positioned before this call.
        curvePath.setPoint2(transform.position, targetPosition);
        state = State.Fly;
        this.timecount = 0;
        trailChil.enabled = true;
    }

    public void SetFlyTo(Vector3 target) {
		targetPosition = target;
		SetFly();
    }
    public void SortLayer() {

        trailChil.sortingLayerName = "top";
        trailChil.sortingOrder = 10;
        if (sprite != null)
        {
            sprite.sortingLayerName = "top";
            sprite.sortingOrder = 10;
        }
    }
}
