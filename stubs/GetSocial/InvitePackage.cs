// Stand-in for the GetSocial SDK (social service, no server here): InvitePackage, what an invite channel is given to send.
using UnityEngine;

namespace GetSocialSdk.Core
{
	public class InvitePackage
	{
		public string Subject { get; set; }
		public string Text { get; set; }
		public Texture2D Image { get; set; }
		public string ReferralDataUrl { get; set; }
	}
}
