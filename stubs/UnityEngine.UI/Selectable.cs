// Stand-in for UnityEngine.UI (engine stand-in): Selectable (interactable state, gated by parent CanvasGroups).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		// Interactable when set so and no enabled CanvasGroup above (up to one that ignores its
		// parents) forbids it.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable)
				return false;
			Transform t = transform;
			while (t != null)
			{
				bool stop = false;
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (group.enabled && !group.interactable)
						return false;
					if (group.ignoreParentGroups)
						stop = true;
				}
				if (stop)
					break;
				t = t.parent;
			}
			return true;
		}
	}
}
