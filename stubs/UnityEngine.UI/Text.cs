// Stand-in for UnityEngine.UI (engine stand-in): Text (string, font and layout settings as state).
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private Font m_Font;
		[SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
		[SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;

		public virtual string text
		{
			get { return m_Text; }
			// Only stores the string; Unity's Text also marks its mesh and layout to be rebuilt.
			set { m_Text = value ?? string.Empty; }
		}

		public Font font { get { return m_Font; } set { m_Font = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
		public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }
	}
}
