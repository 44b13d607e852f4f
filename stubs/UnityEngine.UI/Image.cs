// Stand-in for UnityEngine.UI (engine stand-in): Image (sprite state, SetNativeSize).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField] private Sprite m_Sprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		// Sizes the rect to the sprite's pixel size, anchors together, as Unity does.
		public void SetNativeSize()
		{
			if (m_Sprite == null)
				return;
			RectTransform rt = rectTransform;
			if (rt == null)
				return;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
		}
	}
}
