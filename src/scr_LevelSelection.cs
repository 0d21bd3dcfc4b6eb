/*
 * Draws two buttons of the inspector size, the first centred and shifted down by vertical_offset,
 * the second directly below it; they load scene 1 and scene 3.
 */
using UnityEngine;

#pragma warning disable 168
#pragma warning disable 219
public class scr_LevelSelection : MonoBehaviour {

	public int buttonwidth;
	public int buttonheight;
	Rect button_size;	
	public int vertical_offset;

	// Use this for initialization
	void Start () {

		// Halves use integer division: a 1280-wide screen with buttonwidth 200 gives x = 640 - 100
		// = 540.
		button_size= new Rect(Screen.width/2 - buttonwidth/2, vertical_offset + Screen.height/2 - buttonheight/2, buttonwidth, buttonheight);

	}
	
	void OnGUI() {

		if (GUI.Button(button_size, "MasterConnectRookie"))
			Application.LoadLevel(1);

		if (GUI.Button(new Rect(button_size.x, button_size.y + button_size.height, buttonwidth, buttonheight), "MasterConnectCYVEFEN"))
			Application.LoadLevel(3);
		
		}
}
