// Stand-in for the GetSocial SDK (social service, no server here): activity posts and their content.
using System;
using UnityEngine;

namespace GetSocialSdk.Core
{
	public class ActivityPost
	{
		public string Id { get; private set; }
		public string Text { get; private set; }
		public string ImageUrl { get; private set; }
		public DateTime CreatedAt { get; private set; }

		public ActivityPost(string id, string text, string imageUrl, DateTime createdAt)
		{
			Id = id;
			Text = text;
			ImageUrl = imageUrl;
			CreatedAt = createdAt;
		}
	}

	public class ActivityPostContent
	{
		public string Text { get; private set; }
		public Texture2D Image { get; private set; }

		ActivityPostContent()
		{
		}

		public static Builder CreateBuilder()
		{
			return new Builder();
		}

		public class Builder
		{
			readonly ActivityPostContent content = new ActivityPostContent();

			internal Builder()
			{
			}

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
