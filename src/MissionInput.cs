/*
 * Clicking this object's collider opens the mission popup via ActionMission.
 */
using UnityEngine;

public class MissionInput : MonoBehaviour
{
    private void OnMouseDown()
    {
        ActionMission.Instance.DoShowPopup();
    }
}
