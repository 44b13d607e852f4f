// Stand-in for UnityEngine (engine stand-in): Camera, an orthographic camera whose point conversions are real and which draws nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public RenderTexture targetTexture { get; set; }

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled) return camera;
				}
				return null;
			}
		}

		// The size of what the camera draws into: its target texture, or the screen.
		private int PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		private int PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public float aspect
		{
			get { return PixelHeight == 0 ? 0f : (float)PixelWidth / PixelHeight; }
		}

		// Nothing is drawn.
		public void Render()
		{
		}

		// Viewport (0..1 across the view, z the distance in front of the camera) to world.
		private Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = orthographicSize * 2f;
			Vector3 local = new Vector3((position.x - 0.5f) * h * aspect, (position.y - 0.5f) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = orthographicSize * 2f;
			return new Vector3(local.x / (h * aspect) + 0.5f, local.y / h + 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / PixelWidth, position.y / PixelHeight, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * PixelWidth, v.y * PixelHeight, v.z);
		}
	}
}
