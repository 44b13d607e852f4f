// Stand-in for UnityEngine.UI (engine stand-in): Dropdown (options list, value within it, onValueChanged).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField] private string m_Text;
			[SerializeField] private Sprite m_Image;

			public OptionData(string text) { m_Text = text; }
			public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }

			public string text { get { return m_Text; } set { m_Text = value; } }
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] private List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] private int m_Value;
		[SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

		public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
		public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		// Kept within the options; a change (only possible with options) raises onValueChanged.
		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || m_Options.Count == 0)
					return;
				m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
				m_OnValueChanged.Invoke(m_Value);
			}
		}

		/// <summary>
		/// Both overloads only append to the list here; Unity's Dropdown also refreshes its shown
		/// caption after adding options.
		/// </summary>
		public void AddOptions(List<OptionData> options)
		{
			m_Options.AddRange(options);
		}

		public void AddOptions(List<string> options)
		{
			foreach (string option in options)
				m_Options.Add(new OptionData(option));
		}
	}
}
