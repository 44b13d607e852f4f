// Stand-in for UnityEngine (engine stand-in): RectTransformUtility (screen point to rect-local point).
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		// The point on the rect's plane under screenPoint, in the rect's local space. With no camera
		// (overlay canvas) screen pixels are world units; with a camera the point is taken at the
		// rect's depth in front of it.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 worldPoint;
			if (cam == null)
			{
				worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			}
			else
			{
				float depth = rect.position.z - cam.transform.position.z;
				worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
				worldPoint.z = rect.position.z;
			}
			localPoint = rect.InverseTransformPoint(worldPoint);
			return true;
		}
	}
}
