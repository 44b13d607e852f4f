// Stand-in for the GetSocial SDK (social service, no server here): InvitePackage, what an invite channel is given to send (the game only names the type).
namespace GetSocialSdk.Core
{
	public class InvitePackage
	{
	}
}
