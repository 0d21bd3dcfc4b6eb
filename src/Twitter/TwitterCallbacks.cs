/*
 * Callback signatures for the Twitter flow: request and access token steps, logout and posting a
 * tweet, each reporting a success flag.
 */
namespace Twitter
{
	public delegate void TwitterInteractRequestTokenCallback (bool requestState);
	public delegate void RequestTokenCallback (bool success,RequestTokenResponse response);

	public delegate void TwitterInteractAccessTokenCallback (bool requestState);
	public delegate void AccessTokenCallback (bool success, AccessTokenResponse response);

	public delegate void LogoutTwitterCallback(bool success);

	public delegate void PostTweetCallback(bool success);
}
