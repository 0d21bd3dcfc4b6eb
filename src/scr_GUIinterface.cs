using UnityEngine;
using Facebook;

public class scr_GUIinterface : MonoBehaviour 
{
	private Rect conteneur ; // Gui destiné à contenir les boutons de boutons
	private Rect bouton ;
	
	//LOGIN
	public float CONNECT_X;
	public float CONNECT_Y;
	public float CONNECT_WIDTH;
	public float CONNECT_HEIGHT;

	// STATUS
	public float STATUS_X;
	public float STATUS_Y;
	public float STATUS_WIDTH;
	public float STATUS_HEIGHT;

	// CHALLENGE
	public float INVITE_X;
	public float INVITE_Y;
	public float INVITE_WIDTH;
	
	
	//partie facebook
	private FacebookInteract interact;
	private PlayerInfo player ;
	
	//creating our gui which handle our social network part
	private void Start() 
	{
		// The box is 300 wide, centred horizontally, and reaches 150 above and 250 below screen
		// centre. On 1920x1080 it starts at (810, 390).
		conteneur = new Rect( -150 + Screen.width/2 , -150 + Screen.height/2 ,  300 , 400 );
		
		//we created our unity delegate in order to overwrite (like an interface ) its method when Event.handle it
		interact = new FacebookInteract(new HideUnityDelegate(HideThis));
		interact.Init();
	}
	
	/// <summary>
	/// Passed to the SDK as its hide-Unity callback. It sets timeScale to 0 when the flag is true
	/// and to 1 otherwise.
	/// </summary>
	private void HideThis(bool isGameShown)
	{
		if (isGameShown)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	private void OnGUI() 
	{
		//ici on modifie l'objet facebook sharemenu selon si on est login ou non
		if(FB.IsLoggedIn)
		{
			GUI.Box( conteneur , "Connecter");
			
			// The 100x100 buttons are centred horizontally. The vertical offsets -100, 10 and 120
			// stack them with 10 px gaps.
			bouton = new Rect(-50 + Screen.width/2 , 10 + Screen.height/2 , 100 , 100);
			if(GUI.Button(bouton , "Publier Status" ))
			{	
				interact.UpdateStatusFeed("Hey i'm on stack overflow" , "stack is overflowing" , "http://stackoverflow.com/questions/14241764/httpwebrequest-client-authentication" ,string.Empty);
			}


			bouton = new Rect(-50 + Screen.width/2 , 120 + Screen.height/2 , 100 , 100);
			if(GUI.Button(bouton , "Defier un Ami" ))
			{	
				interact.SendInviteToFriends("I will make you have a bad time" , "Come challenge me");
			}
			
			bouton = new Rect(-50 + Screen.width/2 , -100 + Screen.height/2 , 100 , 100);
			if(GUI.Button(bouton , "Se deconnecter" ))
			{	
				interact.Logout();
			}
			
		}
		else
		{
			GUI.Box( conteneur , "Pas connecter");
			
			bouton = new Rect(-50 + Screen.width/2 , -100 + Screen.height/2 , 100 , 100);
			if(GUI.Button(bouton , "Se connecter" ))
			{	
				// Comma-separated permission scope. publish_actions is needed for the status post
				// offered once logged in.
				interact.Login("email,publish_actions");
			}
		}
		
	}
	
}
