/*
 * Shows a sprite at a position, fades it out and slides it along one axis over the same duration,
 * then hands the object back to the global pool's fade items.
 */
using UnityEngine;
using DG.Tweening;

public class FlyAndFade : MonoBehaviour
{
    public enum Direction { Up, Down, Right, Left };
    [Header("Setup")]
    [SerializeField] SpriteRenderer render;

    public void Init(Vector3 position, Sprite sprite, Vector3 localScale, Vector3 rotation, float duration = 1, Direction direction = Direction.Up, int strength = 10)
    {
        // Restores full opacity first, since a reused object would otherwise keep the zero alpha
        // left by its last fade.
        render.color = Color.white;
        render.DOFade(0, duration);
        render.transform.position = position;
        render.sprite = sprite;
        render.transform.localScale = localScale;
        render.transform.localEulerAngles = rotation;
        float value = 0;
        switch (direction)
        {
            case Direction.Up:
                // The target comes from the local position after the world position is set: Up
                // with a local y of 2 and a strength of 10 moves to y 12.
                value = render.transform.localPosition.y + strength;
                // Only the completion of the move returns the object to the pool.
                render.transform.DOLocalMoveY(value, duration).OnComplete(OnCompleteMove);
                break;
            case Direction.Down:
                value = render.transform.localPosition.y - strength;
                render.transform.DOLocalMoveY(value, duration).OnComplete(OnCompleteMove);
                break;
            case Direction.Left:
                value = render.transform.localPosition.x - strength;
                render.transform.DOLocalMoveX(value, duration).OnComplete(OnCompleteMove);
                break;
            case Direction.Right:
                value = render.transform.localPosition.x + strength;
                render.transform.DOLocalMoveX(value, duration).OnComplete(OnCompleteMove);
                break;
        }
    }

    void OnCompleteMove()
    {
        GlobalObjectPool.Instance.ReturnToPoolFade(this.gameObject,GlobalObjectPool.objectFade.items );
    }
}
