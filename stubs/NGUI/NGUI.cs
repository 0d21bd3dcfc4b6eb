// Stands in for NGUI: the widgets the game's scripts set. Nothing is drawn; each keeps its values.
// NGUI sends OnClick (and other button messages) with SendMessage; the host does that here.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100, height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
