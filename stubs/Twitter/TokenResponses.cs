// Stand-in for the Twitter OAuth helper: the token answers that src/Twitter/AccessTokenCallback.cs hands to its callbacks.
namespace Twitter
{
	public class RequestTokenResponse
	{
		public string Token { get; set; }
		public string TokenSecret { get; set; }
	}

	public class AccessTokenResponse
	{
		public string Token { get; set; }
		public string TokenSecret { get; set; }
		public string UserId { get; set; }
		public string ScreenName { get; set; }
	}
}
