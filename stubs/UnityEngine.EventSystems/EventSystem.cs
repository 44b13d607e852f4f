// Stand-in for UnityEngine.EventSystems (engine stand-in): EventSystem (current system, selected object and its select/deselect).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		// Enabled systems in the order they were enabled; the first one still alive is current.
		private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

		private GameObject m_CurrentSelected;
		private bool m_SelectionGuard;

		public static EventSystem current
		{
			get
			{
				m_EventSystems.RemoveAll(e => e == null);
				return m_EventSystems.Count > 0 ? m_EventSystems[0] : null;
			}
		}

		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

		// The old selection gets OnDeselect and the new one OnSelect, as Unity does; a pointer press
		// elsewhere (selected = null) thus ends an InputField's edit.
		public void SetSelectedGameObject(GameObject selected)
		{
			if (m_SelectionGuard || selected == m_CurrentSelected)
				return;
			m_SelectionGuard = true;
			BaseEventData data = new BaseEventData(this);
			ExecuteEvents.Execute(m_CurrentSelected, data, ExecuteEvents.deselectHandler);
			m_CurrentSelected = selected;
			ExecuteEvents.Execute(m_CurrentSelected, data, ExecuteEvents.selectHandler);
			m_SelectionGuard = false;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			m_EventSystems.Add(this);
		}

		protected override void OnDisable()
		{
			m_EventSystems.Remove(this);
			base.OnDisable();
		}
	}
}
