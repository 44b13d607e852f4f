// Stand-in for UnityEngine.UI (engine stand-in): GridLayoutGroup and ContentSizeFitter settings (layout is not computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint
		{
			Flexible = 0,
			FixedColumnCount = 1
		}

		[SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
		[SerializeField] protected int m_ConstraintCount = 2;

		public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }

		// At least one, as Unity keeps it.
		public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : UIBehaviour
	{
	}
}
