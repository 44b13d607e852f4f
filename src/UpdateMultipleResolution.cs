/*
 * Once, in Awake, multiplies this element's local scale by GameModel's GlobalScale on the enabled
 * axes. It then shifts the local position toward the chosen side by the size lost to scaling, and
 * centred axes are only scaled.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UpdateMultipleResolution : MonoBehaviour
{
    public enum HorizontalDirection
    {
        LEFT, RIGHT, CENTER,
    }
    public enum VerticalDirection
    {
        TOP, DOWN, CENTER
    }
    public HorizontalDirection horizontalDirection = HorizontalDirection.CENTER;
    public VerticalDirection verticalDirection = VerticalDirection.CENTER;
    public bool AffectX = true;
    public bool AffectY = true;

    void Awake()
    {
        float screenScale = GameModel.Instance.GlobalScale;
        var rect = GetComponent<RectTransform>();
        var localScale = transform.localScale;
        if (AffectX)
        {
            localScale.x *= screenScale;
        }
        if (AffectY)
        {
            localScale.y *= screenScale;
        }
        transform.localScale = localScale;
        var localPosision = transform.localPosition;
        if (AffectX && horizontalDirection != HorizontalDirection.CENTER)
        {
            // sizeDelta is unaffected by localScale, so this is the width lost. A width of 200 at
            // scale 0.8 gives 40, moving the element 40 left or right; a scale above 1 makes it
            // negative and reverses the shift.
            float deltaPosX = rect.sizeDelta.x - rect.sizeDelta.x * screenScale;
            if (horizontalDirection == HorizontalDirection.LEFT)
                localPosision.x -= deltaPosX;
            else if (horizontalDirection == HorizontalDirection.RIGHT)
                localPosision.x += deltaPosX;
        }
        if (AffectY && verticalDirection != VerticalDirection.CENTER)
        {
            // Vertical shifts use half the lost height: a height of 100 at scale 0.8 moves the
            // element 10 up or down.
            float deltaPosY = rect.sizeDelta.y - rect.sizeDelta.y * screenScale;
            if (verticalDirection == VerticalDirection.TOP)
                localPosision.y += deltaPosY / 2f;
            else if (verticalDirection == VerticalDirection.DOWN)
                localPosision.y -= deltaPosY / 2f;
        }
        transform.localPosition = localPosision;

    }
}
