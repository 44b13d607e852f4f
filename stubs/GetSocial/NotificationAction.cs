// Stand-in for the GetSocial SDK (social service, no server here): NotificationAction, what a tapped notification asks for (the game only names the type).
namespace GetSocialSdk.Core
{
	public class NotificationAction
	{
	}
}
