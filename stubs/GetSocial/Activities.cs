// Stand-in for the GetSocial SDK (social service, no server here): activity posts, their content and feed queries.
using System;
using UnityEngine;

namespace GetSocialSdk.Core
{
	public class ActivityPost
	{
		public string Id { get; private set; }
		public string Text { get; private set; }
		public string ImageUrl { get; private set; }
		public PublicUser Author { get; private set; }
		public DateTime CreatedAt { get; private set; }
		public int LikesCount { get; private set; }
		public int CommentsCount { get; private set; }
		public bool IsLikedByMe { get; private set; }

		public ActivityPost(string id, string text, string imageUrl, PublicUser author, DateTime createdAt, int likesCount, int commentsCount, bool isLikedByMe)
		{
			Id = id;
			Text = text;
			ImageUrl = imageUrl;
			Author = author;
			CreatedAt = createdAt;
			LikesCount = likesCount;
			CommentsCount = commentsCount;
			IsLikedByMe = isLikedByMe;
		}

		public override string ToString()
		{
			return string.Format("[ActivityPost: Id={0}, Text={1}, Author={2}]", Id, Text, Author);
		}
	}

	public class ActivityPostContent
	{
		public string Text { get; private set; }
		public Texture2D Image { get; private set; }
		public string ButtonTitle { get; private set; }
		public string ButtonAction { get; private set; }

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

			public Builder WithButton(string buttonTitle, string buttonAction)
			{
				content.ButtonTitle = buttonTitle;
				content.ButtonAction = buttonAction;
				return this;
			}

			public ActivityPostContent Build()
			{
				return content;
			}
		}
	}

	public class ActivitiesQuery
	{
		public const string GlobalFeed = "g-global";
		public const int DefaultLimit = 10;

		public string Feed { get; private set; }
		public int Limit { get; private set; }

		ActivitiesQuery(string feed)
		{
			Feed = feed;
			Limit = DefaultLimit;
		}

		public static ActivitiesQuery PostsForGlobalFeed()
		{
			return new ActivitiesQuery(GlobalFeed);
		}

		public static ActivitiesQuery PostsForFeed(string feed)
		{
			return new ActivitiesQuery(feed);
		}

		public ActivitiesQuery WithLimit(int limit)
		{
			Limit = limit;
			return this;
		}
	}
}
