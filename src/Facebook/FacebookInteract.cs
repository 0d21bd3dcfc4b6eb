using UnityEngine;
using System.Text.Json;

namespace Facebook
{
	/// <summary>
	/// The game's link to the Facebook SDK: init, login, the player's name, status posts, invites
	/// and logout. The SDK answers through callbacks, so nothing here waits for it.
	/// </summary>
	public class FacebookInteract
	{
		private HideUnityDelegate	_onHideUnity;
		private PlayerInfo			_playerInfo = new PlayerInfo();

		/// <summary>
		/// Called once a login has succeeded and the player's name is known.
		/// </summary>
		public FacebookSucceedLoginCallback CustomLoginCallback;

		public FacebookInteract(HideUnityDelegate onHideUnity)
		{
			_onHideUnity = onHideUnity;
		}

		public PlayerInfo PlayerInfo
		{
			get { return _playerInfo; }
		}

		public bool IsLoggedIn
		{
			get { return FB.IsLoggedIn; }
		}

		public void Init()
		{
			FB.Init(OnInitComplete, _onHideUnity);
		}

		private void OnInitComplete()
		{
			Debug.Log("FacebookInteract: FB.Init done, logged in = " + FB.IsLoggedIn);
		}

		/// <summary>
		/// scope is the comma-separated list of permissions asked for, e.g. "email,publish_actions".
		/// </summary>
		public void Login(string scope)
		{
			FB.Login(scope, OnLoginComplete);
		}

		private void OnLoginComplete(FBResult result)
		{
			if (result.Error != null)
			{
				Debug.Log("FacebookInteract: login error " + result.Error);
			}
			else if (!FB.IsLoggedIn)
			{
				Debug.Log("FacebookInteract: login cancelled");
			}
			else
			{
				Debug.Log("FacebookInteract: logged in as " + FB.UserId);

				// The name is asked from the Graph API; CustomLoginCallback waits for its answer.
				FB.API("/me?fields=name", HttpMethod.GET, OnPlayerInfoReceived);
			}
		}

		private void OnPlayerInfoReceived(FBResult result)
		{
			if (result.Error != null)
			{
				Debug.Log("FacebookInteract: player info error " + result.Error);
				return;
			}

			using (JsonDocument answer = JsonDocument.Parse(result.Text))
			{
				_playerInfo.PlayerName = answer.RootElement.GetProperty("name").GetString();
			}

			if (CustomLoginCallback != null)
			{
				CustomLoginCallback();
			}
		}

		public void Logout()
		{
			FB.Logout();

			_playerInfo.PlayerName = null;
		}

		/// <summary>
		/// Posts to the player's feed: title is the link's name, content its description.
		/// </summary>
		public void UpdateStatusFeed(string title, string content, string link, string picture)
		{
			FB.Feed(link: link, linkName: title, linkDescription: content, picture: picture, callback: OnFeedSent);
		}

		private void OnFeedSent(FBResult result)
		{
			Debug.Log("FacebookInteract: feed " + (result.Error ?? result.Text));
		}

		public void SendInviteToFriends(string message, string title)
		{
			FB.AppRequest(message, title: title, callback: OnAppRequestSent);
		}

		private void OnAppRequestSent(FBResult result)
		{
			Debug.Log("FacebookInteract: app request " + (result.Error ?? result.Text));
		}
	}
}
