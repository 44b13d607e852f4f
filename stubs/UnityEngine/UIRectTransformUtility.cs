// Stand-in for UnityEngine (engine stand-in): RectTransformUtility (screen point to rect-local point).
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		// The point on the rect's plane under screenPoint. With no camera (overlay canvas) screen
		// pixels are world units; with a camera the point is taken at the rect's depth from it.
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			if (cam == null)
			{
				worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
				return true;
			}
			float depth = rect.position.z - cam.transform.position.z;
			worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
			worldPoint.z = rect.position.z;
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 worldPoint;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out worldPoint))
				return false;
			localPoint = rect.InverseTransformPoint(worldPoint);
			return true;
		}
	}
}
