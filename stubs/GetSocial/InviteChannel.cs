// Stand-in for the GetSocial SDK (social service, no server here): InviteChannel, one way of sending an invite.
namespace GetSocialSdk.Core
{
	public class InviteChannel
	{
		public string Id { get; private set; }
		public string Name { get; private set; }
		public bool IsEnabled { get; private set; }

		public InviteChannel(string id, string name, bool isEnabled)
		{
			Id = id;
			Name = name;
			IsEnabled = isEnabled;
		}
	}
}
