// Stand-in for the GetSocial SDK (social service): InviteChannel, one way of sending an invite (the game only names the type).
namespace GetSocialSdk.Core
{
	public class InviteChannel
	{
	}
}
