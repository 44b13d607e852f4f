// Stand-in for UnityEngine.UI (engine stand-in): Graphic and MaskableGraphic (colour state; nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }

		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
