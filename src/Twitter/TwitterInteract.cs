/*
 * Signs a player in to Twitter through the OAuth 1.0a PIN flow and posts tweets for that account.
 * GetAccountPermission fetches a request token and opens the authorize page. The player reads a
 * PIN there and passes it to ConfirmAndLogin, which trades it, with the kept request token, for an
 * access token stored in PlayerPrefs. CheckLoggedIn can restore that token on a later run. The
 * public calls return coroutines that do nothing until iterated, and each reports through a
 * private callback that sets the state properties. Every request goes through Request, which signs
 * it with HMAC-SHA1 keyed by the consumer secret and the current token secret.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Twitter
{
	/// <summary>
	/// Twitter PIN sign-in over OAuth 1.0a (HMAC-SHA1): request token, authorize page, PIN traded for
	/// the access token, which is kept in PlayerPrefs and used to post tweets.
	/// </summary>
	public class TwitterInteract 
	{
		// Adresse de l'API twitter
		public static string API_URL = "https://api.twitter.com";

		/// <summary>
		/// The four saved values of a signed-in account: OnAccessToken writes them, CheckLoggedIn
		/// reads them back on a later run and Logout deletes them.
		/// </summary>
		private const string PREFS_USER_ID = "TwitterUserID";
		private const string PREFS_SCREEN_NAME = "TwitterUserScreenName";
		private const string PREFS_TOKEN = "TwitterUserToken";
		private const string PREFS_TOKEN_SECRET = "TwitterUserTokenSecret";

		/// <summary>
		/// Sent as oauth_consumer_key in every request, while the secret forms the first half of
		/// every HMAC signing key.
		/// </summary>
		private string m_ConsumerKey;
		private string m_ConsumerSecret;
		/// <summary>
		/// OnRequestToken keeps it and GetAccessToken reads its token and secret, so
		/// ConfirmAndLogin must run only after GetAccountPermission has succeeded; while it is
		/// null, GetAccessToken throws a NullReferenceException when first resumed.
		/// </summary>
		private RequestTokenResponse m_RequestTokenResponse;

		public bool IsLoggedIn { get; private set; }
		// Vrai quand la page d'autorisation a ete ouverte (on attend le PIN)
		public bool RequestTokenState { get; private set; }
		// Vrai quand le PIN a ete echange contre l'access token
		public bool AccessTokenState { get; private set; }
		/// <summary>
		/// The token and secret that PostStatus signs with, set by CheckLoggedIn or OnAccessToken,
		/// so PostTweet needs one of those to have succeeded first.
		/// </summary>
		public AccessTokenResponse AccessTokenResponse { get; private set; }

		public TwitterInteract(string consumerKey, string consumerSecret)
		{
			m_ConsumerKey = consumerKey;
			m_ConsumerSecret = consumerSecret;
		}

		// Reprend le compte sauvegarde dans les PlayerPrefs s'il existe
		public bool CheckLoggedIn()
		{
			// PlayerPrefs.GetString gives an empty string for a missing key, so no saved token
			// means not logged in; the other three values are read unchecked.
			string token = PlayerPrefs.GetString(PREFS_TOKEN);
			if(!string.IsNullOrEmpty(token))
			{
				AccessTokenResponse = new AccessTokenResponse();
				AccessTokenResponse.Token = token;
				AccessTokenResponse.TokenSecret = PlayerPrefs.GetString(PREFS_TOKEN_SECRET);
				AccessTokenResponse.UserId = PlayerPrefs.GetString(PREFS_USER_ID);
				AccessTokenResponse.ScreenName = PlayerPrefs.GetString(PREFS_SCREEN_NAME);
				AccessTokenState = true;
				IsLoggedIn = true;
			}
			// With no saved token nothing changes, so a session already logged in in memory still
			// returns true.
			return IsLoggedIn;
		}

		// Demande un request token puis ouvre la page d'autorisation qui donne le PIN
		public IEnumerator GetAccountPermission()
		{
			// GetRequestToken is an iterator, so no request is sent until the caller runs the
			// returned enumerator, for example with StartCoroutine.
			return GetRequestToken(OnRequestToken);
		}

		// Echange le PIN contre l'access token
		public IEnumerator ConfirmAndLogin(string pin)
		{
			// The PIN is sent as oauth_verifier.
			return GetAccessToken(pin, OnAccessToken);
		}

		public IEnumerator PostTweet(string text)
		{
			return PostStatus(text, OnPostTweet);
		}

		public void Logout()
		{
			PlayerPrefs.DeleteKey(PREFS_USER_ID);
			PlayerPrefs.DeleteKey(PREFS_SCREEN_NAME);
			PlayerPrefs.DeleteKey(PREFS_TOKEN);
			PlayerPrefs.DeleteKey(PREFS_TOKEN_SECRET);
			// Save writes the deletions out at once, so CheckLoggedIn finds no token even after a
			// restart.
			PlayerPrefs.Save();
			m_RequestTokenResponse = null;
			AccessTokenResponse = null;
			RequestTokenState = false;
			AccessTokenState = false;
			IsLoggedIn = false;
		}

		#region callbacks
		private void OnRequestToken(bool success, RequestTokenResponse response)
		{
			// On failure only a log line is written; RequestTokenState and any earlier request
			// token stay as they were.
			if(!success)
			{
				Debug.Log("Twitter : request token failed");
				return;
			}
			m_RequestTokenResponse = response;
			RequestTokenState = true;
			// The request token goes into the query without encoding.
			Application.OpenURL(API_URL + "/oauth/authorize?oauth_token=" + response.Token);
		}

		private void OnAccessToken(bool success, AccessTokenResponse response)
		{
			if(!success)
			{
				Debug.Log("Twitter : access token failed");
				return;
			}
			PlayerPrefs.SetString(PREFS_USER_ID, response.UserId);
			PlayerPrefs.SetString(PREFS_SCREEN_NAME, response.ScreenName);
			PlayerPrefs.SetString(PREFS_TOKEN, response.Token);
			PlayerPrefs.SetString(PREFS_TOKEN_SECRET, response.TokenSecret);
			PlayerPrefs.Save();
			AccessTokenResponse = response;
			AccessTokenState = true;
			IsLoggedIn = true;
		}

		private void OnPostTweet(bool success)
		{
			Debug.Log("Twitter : tweet " + (success ? "posted" : "failed"));
		}
		#endregion

		#region requests
		private IEnumerator GetRequestToken(RequestTokenCallback callback)
		{
			Dictionary<string, string> oauth = new Dictionary<string, string>();
			// The out-of-band value "oob" asks for the PIN flow instead of a redirect to a
			// callback URL.
			oauth["oauth_callback"] = "oob";
			// No token exists yet, so the token secret is empty and the signing key is the encoded
			// consumer secret followed by a bare '&'.
			WWW web = Request(API_URL + "/oauth/request_token", oauth, "", new Dictionary<string, string>());
			yield return web;

			// ParseAnswer returns an empty dictionary for a failed request, which leads to the
			// failure branch.
			Dictionary<string, string> answer = ParseAnswer(web);
			if(answer.ContainsKey("oauth_token") && answer.ContainsKey("oauth_token_secret"))
			{
				RequestTokenResponse response = new RequestTokenResponse();
				response.Token = answer["oauth_token"];
				response.TokenSecret = answer["oauth_token_secret"];
				callback(true, response);
			}
			else
			{
				callback(false, null);
			}
		}

		private IEnumerator GetAccessToken(string pin, AccessTokenCallback callback)
		{
			Dictionary<string, string> oauth = new Dictionary<string, string>();
			oauth["oauth_token"] = m_RequestTokenResponse.Token;
			oauth["oauth_verifier"] = pin;
			WWW web = Request(API_URL + "/oauth/access_token", oauth, m_RequestTokenResponse.TokenSecret, new Dictionary<string, string>());
			yield return web;

			Dictionary<string, string> answer = ParseAnswer(web);
			if(answer.ContainsKey("oauth_token") && answer.ContainsKey("oauth_token_secret") && answer.ContainsKey("screen_name"))
			{
				AccessTokenResponse response = new AccessTokenResponse();
				response.Token = answer["oauth_token"];
				response.TokenSecret = answer["oauth_token_secret"];
				// user_id may be missing and becomes an empty string, while screen_name is
				// required for success.
				response.UserId = answer.ContainsKey("user_id") ? answer["user_id"] : "";
				response.ScreenName = answer["screen_name"];
				callback(true, response);
			}
			else
			{
				callback(false, null);
			}
		}

		private IEnumerator PostStatus(string text, PostTweetCallback callback)
		{
			Dictionary<string, string> oauth = new Dictionary<string, string>();
			oauth["oauth_token"] = AccessTokenResponse.Token;
			Dictionary<string, string> form = new Dictionary<string, string>();
			// The status is both signed, as a parameter of the base string, and sent as the form
			// body.
			form["status"] = text;
			WWW web = Request(API_URL + "/1.1/statuses/update.json", oauth, AccessTokenResponse.TokenSecret, form);
			yield return web;

			if(web.error != null)
			{
				Debug.Log("Twitter : " + web.error + " " + web.text);
			}
			// Success depends only on whether WWW reports an error; the response body is not read.
			callback(web.error == null);
		}

		// POST signe : les parametres oauth vont dans l'en-tete Authorization, le formulaire dans le corps
		private WWW Request(string url, Dictionary<string, string> oauth, string tokenSecret, Dictionary<string, string> form)
		{
			// These standard parameters are added to the caller's dictionary, so every call gets a
			// fresh nonce and timestamp.
			oauth["oauth_consumer_key"] = m_ConsumerKey;
			oauth["oauth_nonce"] = Guid.NewGuid().ToString("N");
			oauth["oauth_signature_method"] = "HMAC-SHA1";
			oauth["oauth_timestamp"] = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
			oauth["oauth_version"] = "1.0";

			// Chaine de base : methode & url & parametres (oauth + formulaire) encodes et tries
			List<string> pairs = new List<string>();
			foreach(KeyValuePair<string, string> p in oauth) pairs.Add(UrlEncode(p.Key) + "=" + UrlEncode(p.Value));
			foreach(KeyValuePair<string, string> p in form) pairs.Add(UrlEncode(p.Key) + "=" + UrlEncode(p.Value));
			// Whole encoded key=value strings are sorted in ordinal order, e.g.
			// 'oauth_callback=oob' comes before 'oauth_consumer_key=…' because 'a' < 'o'.
			pairs.Sort(string.CompareOrdinal);
			// The joined parameters are encoded a second time, so a status "a b" gives the pair
			// 'status=a%20b' and appears here as 'status%3Da%2520b'.
			string baseString = "POST&" + UrlEncode(url) + "&" + UrlEncode(string.Join("&", pairs.ToArray()));
			HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(UrlEncode(m_ConsumerSecret) + "&" + UrlEncode(tokenSecret)));
			// The signature is added only after hashing, so it is not part of its own base string
			// but still goes into the header built below.
			oauth["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));

			List<string> header = new List<string>();
			// Every oauth parameter, signature included, becomes an encoded, quoted key="value"
			// pair, joined by ", " in the header.
			foreach(KeyValuePair<string, string> p in oauth) header.Add(UrlEncode(p.Key) + "=\"" + UrlEncode(p.Value) + "\"");
			List<string> body = new List<string>();
			foreach(KeyValuePair<string, string> p in form) body.Add(UrlEncode(p.Key) + "=" + UrlEncode(p.Value));

			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers["Authorization"] = "OAuth " + string.Join(", ", header.ToArray());
			headers["Content-Type"] = "application/x-www-form-urlencoded";
			return new WWW(url, Encoding.ASCII.GetBytes(string.Join("&", body.ToArray())), headers);
		}

		// Reponse de la forme cle=valeur&cle=valeur
		private static Dictionary<string, string> ParseAnswer(WWW web)
		{
			Dictionary<string, string> answer = new Dictionary<string, string>();
			if(web.error != null)
			{
				Debug.Log("Twitter : " + web.error + " " + web.text);
				return answer;
			}
			foreach(string pair in web.text.Split('&'))
			{
				// A pair without exactly one '=' is dropped; only the value is unescaped, and the
				// key is used as it is.
				string[] kv = pair.Split('=');
				if(kv.Length == 2) answer[kv[0]] = Uri.UnescapeDataString(kv[1]);
			}
			return answer;
		}

		// Encodage RFC 3986 demande par OAuth (seuls A-Z a-z 0-9 - . _ ~ restent tels quels)
		private static string UrlEncode(string value)
		{
			StringBuilder sb = new StringBuilder();
			// Works on UTF-8 bytes, so a non-ASCII character becomes several escapes ('é' gives
			// '%C3%A9') and a space gives '%20', never '+'.
			foreach(byte b in Encoding.UTF8.GetBytes(value))
			{
				char c = (char)b;
				if((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~')
					sb.Append(c);
				else
					sb.Append('%').Append(b.ToString("X2"));
			}
			return sb.ToString();
		}
		#endregion
	}
}
