/*
 * Draws a Twitter login and posting panel whose layout fields are fractions of screen width or
 * height. OnGUI picks one of three states from TwitterInteract: a login button before any request
 * token, a PIN field and button once a request token exists but no access token, and a welcome
 * label, tweet field, send and disconnect buttons once logged in. Network steps run as coroutines,
 * and their results appear through those flags on later OnGUI calls.
 */
using UnityEngine;
using Twitter;

public class scr_TwitterDemo : MonoBehaviour {
	
	// ---- Parametre Final ---- 
	// LOGIN
	public float USER_LOGIN_X;
	public float USER_LOGIN_Y;
	public float USER_LOGIN_WIDTH;
	public float USER_LOGIN_HEIGHT;
	// PIN
	public float PIN_INPUT_X;
	public float PIN_INPUT_Y;
	public float PIN_INPUT_WIDTH;
	public float PIN_INPUT_HEIGHT;
	public float PIN_ENTER_X;
	public float PIN_ENTER_Y;
	public float PIN_ENTER_WIDTH;
	public float PIN_ENTER_HEIGHT;
	// TWEET
	public float TWEET_INPUT_X;
	public float TWEET_INPUT_Y;
	public float TWEET_INPUT_WIDTH;
	public float TWEET_INPUT_HEIGHT;
	public float TWEET_ENTER_X;
	public float TWEET_ENTER_Y;
	public float TWEET_ENTER_WIDTH;
	public float TWEET_ENTER_HEIGHT;
	// USER NAME
	public float USERNAME_X;
	public float USERNAME_Y;
	public float USERNAME_WIDTH;
	public float USERNAME_HEIGHT;
	// DISCONNECT
	public float DISCONNECT_HEIGHT;
	public float DISCONNECT_WIDTH;

	// TWITTER
	public string CONSUMER_KEY;
	public string CONSUMER_SECRET;

	private TwitterInteract TwittInteract;
	/// <summary>
	/// The prompt is the field's starting text, so pressing Enter PIN without editing sends it as
	/// the PIN.
	/// </summary>
	private string m_PIN = "Please enter your pin here";
	private string m_Tweet = "Please enter your message here";

	void Start () {

		// Built once from the inspector keys; OnGUI dereferences it on every call.
		TwittInteract = new TwitterInteract(CONSUMER_KEY, CONSUMER_SECRET);
	}
	
	void Update () {
	
	}

	void OnGUI()
	{
		// Centred on USER_LOGIN_X: with an 800 px screen, X 0.5 and WIDTH 0.25, x is 400 - 100 =
		// 300 and width 200.
		Rect rect = new Rect((Screen.width * USER_LOGIN_X) - ((Screen.width * USER_LOGIN_WIDTH)/2), Screen.height * USER_LOGIN_Y, Screen.width * USER_LOGIN_WIDTH, Screen.height * USER_LOGIN_HEIGHT);
		// The panel draws when at least one key is set, since the test uses ||.
		if(!string.IsNullOrEmpty(CONSUMER_KEY) || !string.IsNullOrEmpty(CONSUMER_SECRET))
		{
			// Si pas loggué a l'appli twitter
			if(!TwittInteract.IsLoggedIn)
			{
				string strLogin = "Login with Twitter";
				// Si on a pas encore demandé les permissions d'accés a son compte, on affiche le bouton Login
				if(!TwittInteract.RequestTokenState)
				{
					// Demande d'acces a l'utilisateur
					if(GUI.Button(rect, strLogin) && !TwittInteract.CheckLoggedIn())
					{
						// Reached only on a click, because && calls CheckLoggedIn only after
						// GUI.Button returns true.
						StartCoroutine(TwittInteract.GetAccountPermission());
					}
				}
				// Si on a recu le mail avec la demande d'authorisation d'acces a son compte
				if(TwittInteract.RequestTokenState && !TwittInteract.AccessTokenState)
				{
					// load text field
					float posTmp = (Screen.width * PIN_INPUT_X) - ((Screen.width * PIN_INPUT_WIDTH)/2);
					if(posTmp < 0)
					{
						// Keeps the field on screen when centring would push its left edge past
						// zero.
						posTmp = 10;
					}
					rect.x = posTmp;
					rect.y = Screen.height * PIN_INPUT_Y;
					rect.width = Screen.width * PIN_INPUT_WIDTH;
					rect.height = Screen.height * PIN_INPUT_HEIGHT;
					m_PIN = GUI.TextField(rect, m_PIN);
					
					// send pin button
					Rect rectPrevPos = rect;
					// Places the button right of the field: screen 1000, PIN_ENTER_X 0.5,
					// PIN_ENTER_WIDTH 0.2, field width 300 gives 500 - 100 + 310 = 710.
					rect.x = ((Screen.width * PIN_ENTER_X) - (Screen.width * PIN_ENTER_WIDTH)/2 )+ (rectPrevPos.width + 10);
					rect.y = (Screen.height * PIN_ENTER_Y);
					rect.width = Screen.width * PIN_ENTER_WIDTH;
					// Uses PIN_INPUT_HEIGHT so the button matches the field's height.
					rect.height = Screen.height * PIN_INPUT_HEIGHT;
					if(GUI.Button(rect, "Enter PIN"))
					{
						StartCoroutine(TwittInteract.ConfirmAndLogin(m_PIN));
					}
				}
			}
			else // Affiche les options de message si l'interface est loggué
			{
				// username
				float posTmp = (Screen.width * USERNAME_X) - ((Screen.width * USERNAME_WIDTH)/2);
				if(posTmp < 0)
				{
					// Falls back to half the label width as the left edge.
					posTmp = (Screen.width * USERNAME_WIDTH)/2;

				}
				rect.x = posTmp;
				rect.y = Screen.height * USERNAME_Y;
				rect.width = Screen.width * USERNAME_WIDTH;
				rect.height = Screen.height * USERNAME_HEIGHT;
				GUI.Label(rect, "Welcome " + TwittInteract.AccessTokenResponse.ScreenName + " to TelveTra twitter module.");

				// load text field
				rect.x = (Screen.width * TWEET_INPUT_X) - ((Screen.width * TWEET_INPUT_WIDTH)/2);
				rect.y = Screen.height * TWEET_INPUT_Y;
				rect.width = Screen.width * TWEET_INPUT_WIDTH;
				rect.height = Screen.height * TWEET_INPUT_HEIGHT;
				m_Tweet = GUI.TextField(rect, m_Tweet);


				// send tweet button
				Rect rectPrevPos = rect;
				// TWEET_ENTER_X acts as a gap after the field's right edge, not as a centre.
				rect.x = (Screen.width * TWEET_ENTER_X) + (rectPrevPos.width + rectPrevPos.x);
				rect.y = (Screen.height * TWEET_ENTER_Y);
				rect.width = Screen.width * TWEET_ENTER_WIDTH;
				rect.height = Screen.height * TWEET_ENTER_HEIGHT;
				if(GUI.Button(rect, "Envoyer"))
				{
					//tweet
					StartCoroutine(TwittInteract.PostTweet(m_Tweet));
				}

				// Se déconnecter
				rect.x = rectPrevPos.x;
				// Puts the disconnect button under the tweet field, aligned to its left edge, 10
				// px lower.
				rect.y = rectPrevPos.y + rectPrevPos.height + 10;
				rect.width = Screen.width * DISCONNECT_WIDTH;
				rect.height = Screen.height * DISCONNECT_HEIGHT;
				if(GUI.Button(rect, "Se deconnecter de twitter"))
				{
					// The next OnGUI call sees IsLoggedIn from TwitterInteract again and draws the
					// login state if it is false.
					TwittInteract.Logout();
				}
			}
		}
	}
}
