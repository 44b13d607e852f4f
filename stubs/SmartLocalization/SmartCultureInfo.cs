// Stand-in for SmartLocalization: SmartCultureInfo, one language the game can show.
using System;

namespace SmartLocalization
{
	[Serializable]
	public class SmartCultureInfo
	{
		public string languageCode;
		public string nativeName;
		public bool isRightToLeft;

		public SmartCultureInfo(string languageCode, string nativeName, bool isRightToLeft)
		{
			this.languageCode = languageCode;
			this.nativeName = nativeName;
			this.isRightToLeft = isRightToLeft;
		}
	}
}
