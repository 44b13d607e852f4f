// Stand-in for UnityEngine.UI (engine stand-in): InputField (text shown in its Text, focus, onValueChanged/onEndEdit).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IPointerClickHandler, IDeselectHandler
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] private Text m_TextComponent;
		[SerializeField] private Graphic m_Placeholder;
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		private bool m_AllowInput;

		public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
		public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		// True between ActivateInputField and the end of the edit.
		public bool isFocused { get { return m_AllowInput; } }

		public string text
		{
			get { return m_Text; }
			set
			{
				string val = (value ?? string.Empty).Replace("\0", string.Empty);
				if (m_Text == val)
					return;
				m_Text = val;
				m_OnValueChanged.Invoke(m_Text);
				UpdateLabel();
			}
		}

		// The label shows the text; the placeholder shows only while the text is empty.
		private void UpdateLabel()
		{
			if (m_TextComponent != null)
				m_TextComponent.text = m_Text;
			if (m_Placeholder != null)
				m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
		}

		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable())
				return;
			m_AllowInput = true;
			if (EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}

		// Ends the edit and reports the text through onEndEdit.
		public void DeactivateInputField()
		{
			if (!m_AllowInput)
				return;
			m_AllowInput = false;
			UpdateLabel();
			m_OnEndEdit.Invoke(m_Text);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			ActivateInputField();
		}

		// Losing the selection (a press elsewhere) ends the edit.
		public virtual void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			UpdateLabel();
		}

		protected override void OnDisable()
		{
			DeactivateInputField();
			base.OnDisable();
		}
	}
}
