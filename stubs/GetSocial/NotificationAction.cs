// Stand-in for the GetSocial SDK (social service): NotificationAction, what a tapped notification asks for (the game only names the type).
namespace GetSocialSdk.Core
{
	public class NotificationAction
	{
	}
}
