// Stand-in for UnityEngine.UI (engine stand-in): Slider; value kept within min/max, onValueChanged on change.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] private float m_MinValue = 0f;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private bool m_WholeNumbers;
		[SerializeField] private float m_Value;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		// Changing a bound or wholeNumbers re-applies the current value, as Unity does.
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }

		public virtual float value
		{
			get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set { Set(value); }
		}

		private void Set(float input)
		{
			float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_WholeNumbers)
				newValue = Mathf.Round(newValue);
			if (m_Value == newValue)
				return;
			// Only the number changes in this stub; Unity's Slider also moves its fill and handle
			// before raising onValueChanged.
			m_Value = newValue;
			m_OnValueChanged.Invoke(newValue);
		}
	}
}
