// Stands in for the Facebook SDK for Unity (v5/6 era): the FB class and its delegates, in the global
// namespace as the SDK had them. Nothing is contacted: a run names the player to sign in as, and
// every feed post and app request is kept in a list the run can read.
using System.Collections.Generic;
using System.Text.Json;
using Facebook;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public sealed class FB
{
	/// <summary>What one FB.Feed call was given.</summary>
	public class FeedPost
	{
		public string Link, LinkName, LinkDescription, Picture;
	}

	/// <summary>What one FB.AppRequest call was given.</summary>
	public class AppRequestSent
	{
		public string Message, Title;
	}

	/// <summary>Set by the run: the account Login signs in as. With no name, the login is cancelled.</summary>
	public static string PlayerId;
	public static string PlayerName;

	public static readonly List<FeedPost> FeedPosts = new List<FeedPost>();
	public static readonly List<AppRequestSent> AppRequests = new List<AppRequestSent>();

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }

	/// <summary>The hide-Unity callback is kept but, as on mobile, never called.</summary>
	public static HideUnityDelegate OnHideUnity { get; private set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		IsInitialized = true;
		OnHideUnity = onHideUnity;
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (PlayerName != null)
		{
			IsLoggedIn = true;
			UserId = PlayerId ?? PlayerName;
			Answer(callback, Json(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId } }), null);
		}
		else
		{
			Answer(callback, Json(new Dictionary<string, object> { { "is_logged_in", false }, { "cancelled", true } }), null);
		}
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
	}

	/// <summary>Answers "/me" (any fields asked) with the signed-in player's id and name.</summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null)
	{
		if (!IsLoggedIn)
			Answer(callback, null, "An active access token must be used to query information about the current user.");
		else if (method == HttpMethod.GET && query.Split('?')[0] == "/me")
			Answer(callback, Json(new Dictionary<string, object> { { "id", UserId }, { "name", PlayerName } }), null);
		else
			Answer(callback, null, "Unsupported request: " + method + " " + query);
	}

	public static void Feed(string link = "", string linkName = "", string linkDescription = "",
		string picture = "", FacebookDelegate callback = null)
	{
		if (!IsLoggedIn)
		{
			Answer(callback, null, "The user is not logged in.");
			return;
		}
		FeedPosts.Add(new FeedPost { Link = link, LinkName = linkName, LinkDescription = linkDescription, Picture = picture });
		Answer(callback, Json(new Dictionary<string, object> { { "id", UserId + "_" + FeedPosts.Count } }), null);
	}

	public static void AppRequest(string message, string title = "", FacebookDelegate callback = null)
	{
		if (!IsLoggedIn)
		{
			Answer(callback, null, "The user is not logged in.");
			return;
		}
		AppRequests.Add(new AppRequestSent { Message = message, Title = title });
		Answer(callback, Json(new Dictionary<string, object> { { "request", AppRequests.Count.ToString() } }), null);
	}

	static string Json(Dictionary<string, object> values)
	{
		return JsonSerializer.Serialize(values);
	}

	static void Answer(FacebookDelegate callback, string text, string error)
	{
		if (callback != null) callback(new FBResult(text, error));
	}
}
