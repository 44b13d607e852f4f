/*
 * Exposes the photo frame's cursor, camera rect and corner transforms, and turns on its mission
 * trigger object.
 */
using UnityEngine;

public class CameraRegion : MonoBehaviour
{
	public GameObject Cursor;
	public RectTransform Camera;
	public Transform Original;
	public Transform Right;
	public Transform Top;
	public TriggerMissionCamera TriggerMessage;

	public void DoTriggerMission()
	{
		TriggerMessage.gameObject.SetActive(true);
	}
}
