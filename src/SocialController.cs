using System;
using System.Text.RegularExpressions;
using UnityEngine;
using GetSocialSdk.Core;
using GetSocialSdk.Ui;

/// <summary>
/// The player's side of the in-game community: the nickname, the photo posts to the global
/// activity feed, and the word filter for what the player types.
/// </summary>
public class SocialController : MonoSingleton<SocialController>
{
	private static readonly string[] BAD_WORDS = { "fuck", "shit", "bitch", "bastard", "asshole", "dick", "cunt", "whore", "slut" };
	private static readonly Regex BAD_WORD_REGEX = new Regex(@"\b(" + string.Join("|", BAD_WORDS) + @")\w*", RegexOptions.IgnoreCase);

	/// <summary>
	/// Every word that starts with a bad word is replaced by as many '*'. The spaces are kept.
	/// Example: "you shitty cat" gives "you ****** cat".
	/// </summary>
	public string FilterBadWord(string text)
	{
		return BAD_WORD_REGEX.Replace(text, m => new string('*', m.Length));
	}

	/// <summary>
	/// onSuccess runs only when the service has taken the new name.
	/// </summary>
	public void ChangeNickName(string nickName, Action onSuccess)
	{
		GetSocial.User.SetDisplayName(nickName, () =>
		{
			AppManager.SafeCall(onSuccess);
		}, (GetSocialError error) =>
		{
			Debug.LogWarning("GetSocial: nickname not changed: " + error.Message);
		});
	}

	/// <summary>
	/// Opens the global activity feed; onOpen runs when it is shown and onClose when it closes.
	/// When the feed cannot be shown, onClose runs at once so the caller goes on.
	/// </summary>
	public void ShowGetSocialActivityView(Action onOpen, Action onClose)
	{
		bool shown = GetSocialUi.CreateGlobalActivityFeedView()
			.SetViewStateCallbacks(() => AppManager.SafeCall(onOpen), () => AppManager.SafeCall(onClose))
			.Show();
		if (!shown)
		{
			Debug.LogWarning("GetSocial: the activity feed could not be shown");
			AppManager.SafeCall(onClose);
		}
	}

	/// <summary>
	/// Posts the picture with its caption to the global feed.
	/// </summary>
	public void shareImageGetSocial(string text, Texture2D image, Action onSuccess, Action onFailure)
	{
		ActivityPostContent content = ActivityPostContent.CreateBuilder()
			.WithText(text)
			.WithImage(image)
			.Build();
		GetSocial.PostActivityToGlobalFeed(content, (ActivityPost post) =>
		{
			AppManager.SafeCall(onSuccess);
		}, (GetSocialError error) =>
		{
			Debug.LogWarning("GetSocial: the picture was not posted: " + error.Message);
			AppManager.SafeCall(onFailure);
		});
	}
}
