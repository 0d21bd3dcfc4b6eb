using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every position and size field is a fraction of the screen dimensions.
/// </summary>
public class scr_MainMenu : MonoBehaviour {

	// ---- MAIL ----
	// SENDING MAIL
	public float MAIL_ENTER_X;
	public float MAIL_ENTER_Y;
	public float MAIL_ENTER_WIDTH;
	public float MAIL_ENTER_HEIGHT;
	private scr_MailSender m_MailSender;
	// INPUT MAIL
	public float MAIL_INPUT_X;
	public float MAIL_INPUT_Y;
	public float MAIL_INPUT_WIDTH;
	public float MAIL_INPUT_HEIGHT;
	private string m_Mail = "Entrer votre mail";
	// RECIPIENT
	public List<string> m_Recipient;
	// STATE MAIL
	public float MAIL_STATE_X;
	public float MAIL_STATE_Y;
	public float MAIL_STATE_WIDTH;
	public float MAIL_STATE_HEIGHT;
	private bool m_State;
	private bool m_FirstLaunch;

	void Start () {
		m_MailSender = new scr_MailSender();

		m_Recipient = new List<string>();
		m_FirstLaunch = true;
	}
	
	void Update () {
	
	}

	void OnGUI()
	{
		Rect rect;

		rect = new Rect();
		rect.x = MAIL_INPUT_X * Screen.width;
		rect.y = MAIL_INPUT_Y * Screen.height;
		rect.width = MAIL_INPUT_WIDTH * Screen.width;
		rect.height = MAIL_INPUT_HEIGHT * Screen.height;
		m_Mail = GUI.TextField(rect, m_Mail);

		// The button is centred on (MAIL_ENTER_X, MAIL_ENTER_Y). With X 0.5 and WIDTH 0.2 on a
		// 1000 px screen, it spans 400 to 600.
		rect.x = MAIL_ENTER_X * Screen.width - MAIL_ENTER_WIDTH * Screen.width / 2;
		rect.y = MAIL_ENTER_Y * Screen.height - MAIL_ENTER_HEIGHT * Screen.height / 2;
		rect.width = MAIL_ENTER_WIDTH * Screen.width;
		rect.height = MAIL_ENTER_HEIGHT * Screen.height;
		if(GUI.Button(rect, "Send Mail"))
		{
			try
			{
				// This opens the device's mail app through mailto. Whether the mail goes out is
				// decided outside the game.
				scr_MailSender.SendMailMobile("recipient@mail.example", "Dummy Subject", "Dummy Body.");
				m_State = true;
			}
			catch(System.Exception e)
			{
				Debug.Log(e.Message);
			}
			// This is cleared after the first click, even if opening threw, so the welcome label
			// is replaced by the sent or the failure text from then on.
			m_FirstLaunch = false;
		}

		rect = SetPosition(MAIL_STATE_X, MAIL_STATE_Y, MAIL_STATE_WIDTH, MAIL_STATE_HEIGHT);
		// Shows "sent" once the mail app was opened, the failure text after a click whose opening
		// threw, and the welcome text before the first click.
		if(m_State == true)
		{
			GUI.Label(rect, "Mail envoyé");
		}
		else if (m_State == false && m_FirstLaunch == false)
		{
			GUI.Label(rect, "Probleme echec envoie");
		}
		else
		{
			GUI.Label(rect, "Bienvenue dans le module de mail");

		}
	}

	// --- PRIVATE FUNCTIONS ---
	private Rect SetPosition(float x, float y, float width, float height)
	{
		// Anchored at the top-left, unlike the centred button. (0.1, 0.2) on 800x600 gives (80,
		// 120).
		return new Rect(x * Screen.width, y * Screen.height, width * Screen.width, height * Screen.height);
	}

}
