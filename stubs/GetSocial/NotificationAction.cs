// Stand-in for the GetSocial SDK (social service, no server here): NotificationAction, what a tapped notification asks for.
using System.Collections.Generic;

namespace GetSocialSdk.Core
{
	public class NotificationAction
	{
		public enum ActionType
		{
			Custom = 0,
			OpenActivity = 1,
			OpenProfile = 2,
			OpenUrl = 3
		}

		public ActionType Type { get; private set; }
		public Dictionary<string, string> Data { get; private set; }

		public NotificationAction(ActionType type, Dictionary<string, string> data)
		{
			Type = type;
			Data = data ?? new Dictionary<string, string>();
		}

		public override string ToString()
		{
			return string.Format("[NotificationAction: Type={0}, Data={1}]", Type, Data.Count);
		}
	}
}
