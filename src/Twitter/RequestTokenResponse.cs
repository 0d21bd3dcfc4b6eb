/*
 * Holds a request token and its secret as strings.
 */
using UnityEngine;

namespace Twitter
{
	public class RequestTokenResponse 
	{
		public string Token { get; set; }
		public string TokenSecret { get; set; }	
	}
}
