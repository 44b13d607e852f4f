// Stand-in for the GetSocial SDK (social service, no server here): activity posts and their content.
using UnityEngine;

namespace GetSocialSdk.Core
{
	/// <summary>A post the service accepted; none is ever made here.</summary>
	public class ActivityPost
	{
	}

	public class ActivityPostContent
	{
		public static Builder CreateBuilder()
		{
			return new Builder();
		}

		public class Builder
		{
			// The content is only ever refused (GetSocial.PostActivityToGlobalFeed), so text and image are not kept.
			public Builder WithText(string text)
			{
				return this;
			}

			public Builder WithImage(Texture2D image)
			{
				return this;
			}

			public ActivityPostContent Build()
			{
				return new ActivityPostContent();
			}
		}
	}
}
