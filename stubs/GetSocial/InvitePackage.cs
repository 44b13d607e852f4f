// Stand-in for the GetSocial SDK (social service): InvitePackage, what an invite channel is given to send (the game only names the type).
namespace GetSocialSdk.Core
{
	public class InvitePackage
	{
	}
}
