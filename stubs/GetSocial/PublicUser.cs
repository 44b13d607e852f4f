// Stand-in for the GetSocial SDK (social service, no server here): PublicUser and AuthIdentity.
using System.Collections.Generic;

namespace GetSocialSdk.Core
{
	public class PublicUser
	{
		public string Id { get; private set; }
		public string DisplayName { get; private set; }
		public string AvatarUrl { get; private set; }
		public Dictionary<string, string> Identities { get; private set; }

		public PublicUser(string id, string displayName, string avatarUrl, Dictionary<string, string> identities)
		{
			Id = id;
			DisplayName = displayName;
			AvatarUrl = avatarUrl;
			Identities = identities ?? new Dictionary<string, string>();
		}

		public override string ToString()
		{
			return string.Format("[PublicUser: Id={0}, DisplayName={1}]", Id, DisplayName);
		}
	}

	/// <summary>A sign-in identity (a provider such as AuthIdentityProvider.Facebook, the user id there and its token).</summary>
	public class AuthIdentity
	{
		public string ProviderId { get; private set; }
		public string ProviderUserId { get; private set; }
		public string AccessToken { get; private set; }

		AuthIdentity(string providerId, string providerUserId, string accessToken)
		{
			ProviderId = providerId;
			ProviderUserId = providerUserId;
			AccessToken = accessToken;
		}

		public static AuthIdentity CreateFacebookIdentity(string accessToken)
		{
			return new AuthIdentity("facebook", null, accessToken);
		}

		public static AuthIdentity CreateCustomIdentity(string providerId, string userId, string accessToken)
		{
			return new AuthIdentity(providerId, userId, accessToken);
		}
	}
}
