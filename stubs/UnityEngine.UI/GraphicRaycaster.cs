// Stand-in for UnityEngine.UI (engine stand-in): GraphicRaycaster (the camera its canvas is seen through).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class GraphicRaycaster : BaseRaycaster
	{
		// None for an overlay canvas (or a camera canvas without a camera), else the canvas camera
		// or the main camera.
		public override Camera eventCamera
		{
			get
			{
				Canvas canvas = GetComponent<Canvas>();
				if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay || (canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera == null))
					return null;
				return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
			}
		}
	}
}
