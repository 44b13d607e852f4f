using UnityEngine;

/// <summary>
/// Keeps this object at a point of the main camera's view (a corner, an edge centre or the centre),
/// moved by offset, whatever the screen's aspect.
/// </summary>
public class AnchorMultiResolution : MonoBehaviour
{
	public TextAnchor anchor = TextAnchor.MiddleCenter;

	public Vector2 offset;

	public void setAnchor()
	{
		Camera cam = Camera.main;
		float halfHeight = cam.orthographicSize;
		float halfWidth = halfHeight * cam.aspect;
		Vector3 position = cam.transform.position;
		position.x += horizontalSign() * halfWidth + offset.x;
		position.y += verticalSign() * halfHeight + offset.y;
		position.z = transform.position.z;
		transform.position = position;
	}

	private float horizontalSign()
	{
		switch (anchor)
		{
		case TextAnchor.UpperLeft:
		case TextAnchor.MiddleLeft:
		case TextAnchor.LowerLeft:
			return -1f;
		case TextAnchor.UpperRight:
		case TextAnchor.MiddleRight:
		case TextAnchor.LowerRight:
			return 1f;
		default:
			return 0f;
		}
	}

	private float verticalSign()
	{
		switch (anchor)
		{
		case TextAnchor.UpperLeft:
		case TextAnchor.UpperCenter:
		case TextAnchor.UpperRight:
			return 1f;
		case TextAnchor.LowerLeft:
		case TextAnchor.LowerCenter:
		case TextAnchor.LowerRight:
			return -1f;
		default:
			return 0f;
		}
	}
}
