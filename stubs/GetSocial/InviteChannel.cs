// Stand-in for the GetSocial SDK (social service, no server here): InviteChannel, one way of sending an invite (the game only names the type).
namespace GetSocialSdk.Core
{
	public class InviteChannel
	{
	}
}
