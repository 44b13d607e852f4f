using DG.Tweening;
using UnityEngine;

/// <summary>
/// The Christmas event's part of the garden, driven by ActionMission: the decorations that claimed
/// special missions reveal, the camera move to a garden, and the popup that shows the event's
/// missions (the mission board).
/// </summary>
public class XmasManager : MonoBehaviour
{
    [Header("Decorations")]
    [SerializeField] private XmasTarget[] targets;

    [Tooltip("Seconds a decoration takes to fade in when it is revealed")]
    [SerializeField] private float fadeDuration = 2f;

    /// <summary>
    /// Shows every renderer of the target named targetName. With isAnimation the renderers fade in
    /// (an action being played); without it they simply appear (a reward already earned, on load).
    /// </summary>
    public void ActiveGameObject(string targetName, bool isAnimation)
    {
        if (targets == null)
            return;

        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i] == null || targets[i].Name != targetName || targets[i].Targets == null)
                continue;

            for (int j = 0; j < targets[i].Targets.Length; j++)
            {
                SpriteRenderer renderer = targets[i].Targets[j];
                if (!renderer)
                    continue;

                renderer.gameObject.SetActive(true);
                Color color = renderer.color;
                if (isAnimation)
                {
                    renderer.color = new Color(color.r, color.g, color.b, 0f);
                    renderer.DOFade(1f, fadeDuration);
                }
                else
                {
                    renderer.color = new Color(color.r, color.g, color.b, 1f);
                }
            }
        }
    }

    /// <summary>
    /// Opens the mission board, where the event's current mission is shown. Nothing happens while
    /// the board is already open.
    /// </summary>
    public void ShowPopUp()
    {
        if (GameConsts.IsBoardMissionActive || MissionHud.Instance == null)
            return;

        MissionHud.Instance.OnTouchMissionButton();
    }

    public void MovingCameraToGarden(int id)
    {
        ActionMission.Instance.MoveCameraToGarden(id);
    }
}
