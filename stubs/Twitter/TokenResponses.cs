// Stand-in for the Twitter OAuth helper: the token answers that src/Twitter/AccessTokenCallback.cs names in its callbacks (the game only names the types).
namespace Twitter
{
	public class RequestTokenResponse
	{
	}

	public class AccessTokenResponse
	{
	}
}
