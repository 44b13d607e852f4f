/*
 * Callbacks for access-token, request-token and tweet-posting results, each reporting success
 * first.
 */
namespace Twitter
{
	public delegate void AccessTokenCallback( bool success, AccessTokenResponse response );

	public delegate void RequestTokenCallback( bool success, RequestTokenResponse response );

	public delegate void PostTweetCallback( bool success );
}
