/*
 * Holds an access token, its secret, user id and screen name.
 */
using UnityEngine;

namespace Twitter
{
	public class AccessTokenResponse 
	{
		public string Token { get; set; }
		public string TokenSecret { get; set; }
		public string UserId { get; set; }
		public string ScreenName { get; set; }	
	}
}
