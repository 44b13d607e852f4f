// Stand-in for UnityEngine.UI (engine stand-in): Toggle; isOn state, flipped by a pointer click.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		[SerializeField] private bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set { m_IsOn = value; }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable())
				return;
			isOn = !isOn;
		}
	}
}
