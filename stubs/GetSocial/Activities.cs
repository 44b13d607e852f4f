// Stand-in for the GetSocial SDK (social service): activity posts and their content.
using UnityEngine;

namespace GetSocialSdk.Core
{
	/// <summary>A post the service accepted (kept by GetSocial.PostActivityToGlobalFeed).</summary>
	public class ActivityPost
	{
	}

	public class ActivityPostContent
	{
		internal string Text { get; private set; }
		internal Texture2D Image { get; private set; }

		public static Builder CreateBuilder()
		{
			return new Builder();
		}

		public class Builder
		{
			private readonly ActivityPostContent content = new ActivityPostContent();

			public Builder WithText(string text)
			{
				content.Text = text;
				return this;
			}

			public Builder WithImage(Texture2D image)
			{
				content.Image = image;
				return this;
			}

			public ActivityPostContent Build()
			{
				return content;
			}
		}
	}
}
