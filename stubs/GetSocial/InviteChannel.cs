// Stand-in for the GetSocial SDK (social service, no server here): InviteChannel and InviteChannelIds.
namespace GetSocialSdk.Core
{
	public class InviteChannel
	{
		public string Id { get; private set; }
		public string Name { get; private set; }
		public string IconImageUrl { get; private set; }
		public int DisplayOrder { get; private set; }
		public bool IsEnabled { get; private set; }

		public InviteChannel(string id, string name, string iconImageUrl, int displayOrder, bool isEnabled)
		{
			Id = id;
			Name = name;
			IconImageUrl = iconImageUrl;
			DisplayOrder = displayOrder;
			IsEnabled = isEnabled;
		}

		public override string ToString()
		{
			return string.Format("[InviteChannel: Id={0}, Name={1}, IsEnabled={2}]", Id, Name, IsEnabled);
		}
	}

	public static class InviteChannelIds
	{
		public const string Email = "email";
		public const string Facebook = "facebook";
		public const string FacebookMessenger = "facebookmessenger";
		public const string Twitter = "twitter";
		public const string WhatsApp = "whatsapp";
		public const string Line = "line";
		public const string Kakao = "kakao";
		public const string Sms = "sms";
		public const string Telegram = "telegram";
		public const string Instagram = "instagram";
		public const string NativeShare = "nativeshare";
	}
}
