using UnityEngine;

/// <summary>
/// Shares text, a link and an image through the device's share sheet, or straight to one app
/// when a provider other than NATIVE is given.
/// </summary>
public class ShareApp
{
	public enum ShareAppProvider
	{
		NATIVE,
		FACEBOOK,
		TWITTER,
		INSTAGRAM,
		WECHAT,
		WEIBO,
		QQ
	}

	private const string FACEBOOK_PACKAGE = "com.facebook.katana";
	private const string TWITTER_PACKAGE = "com.twitter.android";
	private const string INSTAGRAM_PACKAGE = "com.instagram.android";
	private const string WECHAT_PACKAGE = "com.tencent.mm";
	private const string WEIBO_PACKAGE = "com.sina.weibo";
	private const string QQ_PACKAGE = "com.tencent.mobileqq";
	private const string FANPAGE_URL = "http://www.sample-site.example/";

	/// <summary>
	/// The file at imagePath is shared as a video or a gif when told so, otherwise as a png.
	/// imageOnly leaves out the subject, text and link. The link is added after the text.
	/// </summary>
	public static void Share(ShareAppProvider provider, string subject, string text, string imagePath, string url, bool isVideo = false, bool imageOnly = false, bool isGif = false)
	{
		NativeShare share = new NativeShare();
		if (!string.IsNullOrEmpty(imagePath))
		{
			share.AddFile(imagePath, isVideo ? "video/mp4" : (isGif ? "image/gif" : "image/png"));
		}
		if (!imageOnly)
		{
			share.SetSubject(subject);
			share.SetText(string.IsNullOrEmpty(url) ? text : text + " " + url);
		}
		string package = GetPackage(provider);
		if (package != null)
		{
			share.AddTarget(package);
		}
		share.Share();
	}

	public static bool IsFacebookAppInstalled()
	{
		return NativeShare.TargetExists(FACEBOOK_PACKAGE);
	}

	public static bool IsTwitterAppInstalled()
	{
		return NativeShare.TargetExists(TWITTER_PACKAGE);
	}

	public static bool IsInstagramAppInstalled()
	{
		return NativeShare.TargetExists(INSTAGRAM_PACKAGE);
	}

	public static bool IsWeChatInstalled()
	{
		return NativeShare.TargetExists(WECHAT_PACKAGE);
	}

	public static bool IsWeiboInstalled()
	{
		return NativeShare.TargetExists(WEIBO_PACKAGE);
	}

	public static bool IsQQInstalled()
	{
		return NativeShare.TargetExists(QQ_PACKAGE);
	}

	public static void OpenFanpageFacebook()
	{
		Application.OpenURL(FANPAGE_URL);
	}

	private static string GetPackage(ShareAppProvider provider)
	{
		switch (provider)
		{
			case ShareAppProvider.FACEBOOK:
				return FACEBOOK_PACKAGE;
			case ShareAppProvider.TWITTER:
				return TWITTER_PACKAGE;
			case ShareAppProvider.INSTAGRAM:
				return INSTAGRAM_PACKAGE;
			case ShareAppProvider.WECHAT:
				return WECHAT_PACKAGE;
			case ShareAppProvider.WEIBO:
				return WEIBO_PACKAGE;
			case ShareAppProvider.QQ:
				return QQ_PACKAGE;
			default:
				return null;
		}
	}
}
