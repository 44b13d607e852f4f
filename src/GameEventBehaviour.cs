/*
 * Turns mouse or primary-touch input into board actions. A press records its start point and
 * either applies the selected power-up to the board object under it or starts a board touch. A
 * release converts the drag into world units with the gameplay camera and dispatches either a
 * swipe or a release. While a power-up is selected, releases do nothing.
 */
using UnityEngine;

public class GameEventBehaviour : MonoBehaviour
{
    public float SwipeRate;
    private Touch t;
    private Vector3 startPos;
    private Vector3 endPos;
    private Vector3 distance;
    private float distanceX;
    private float distanceY;
    private BoardObject tempBoardObject;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Input.mousePosition;
            if (PowerUpManager.Instance.mPowerUpInSelect != null)
            {
                // During the first-time tutorial, a press with a power-up selected does nothing at
                // all.
                if (BoardBehaviours.Instance.isInFirstTimeTutorial)
                {
                    return;
                }
                //Return board object at input position
                tempBoardObject = BoardBehaviours.Instance.getBoardObjectAtPosition(startPos);

                //if board object is normal
                //if powerup is hitable
                if (tempBoardObject != null && tempBoardObject.IsInNormalState())
                {
                    if (BoardBehaviours.Instance.IsBoardObjectHitable(tempBoardObject))
                    {
                        PowerUpManager.Instance.mPowerUpInSelect.Activate(tempBoardObject);
                    }
                }
            }
            else
            {
                BoardBehaviours.Instance.startTouch(startPos);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            //if current powerup in select is not null -->
            if (PowerUpManager.Instance.mPowerUpInSelect != null)
            {
                return;
            }
            endPos = Input.mousePosition;

            // Both points go through the same camera, so the distance is in world units and can be
            // compared with SwipeRate.
            distance = MonoSingleton<GameInstanceBehaviour>.Instance.GamePlayCamera.ScreenToWorldPoint(endPos) -
                       MonoSingleton<GameInstanceBehaviour>.Instance.GamePlayCamera.ScreenToWorldPoint(startPos);

            checkStatusTouch(distance);
        }
    }

    /// <summary>
    /// A drag longer than SwipeRate becomes a swipe along its dominant axis: 3 right, 1 left, 2 up,
    /// 4 down, and a tie goes vertical. Example: (0.2, -0.9) with SwipeRate 0.5 has magnitude of
    /// about 0.92, so it is vertical and negative, giving swipe(4). A shorter drag counts as a
    /// release.
    /// </summary>
    private void checkStatusTouch(Vector3 dis)
    {
        if (dis.magnitude > SwipeRate)
        {
            distanceX = distance.x;
            distanceY = distance.y;

            if (Mathf.Abs(distanceX) > Mathf.Abs(distanceY))
            {
                if (distanceX > 0)
                {
                    BoardBehaviours.Instance.swipe(3);
                }
                else
                {
                    BoardBehaviours.Instance.swipe(1);
                }
            }
            else
            {
                if (distanceY > 0)
                {
                    BoardBehaviours.Instance.swipe(2);
                }
                else
                {
                    BoardBehaviours.Instance.swipe(4);
                }
            }
        }
        else
        {
            BoardBehaviours.Instance.startRelease();
        }
    }
}
