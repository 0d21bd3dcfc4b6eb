// Stands in for NGUI: the widgets the game's scripts set. Nothing is drawn; each keeps its values.
// NGUI sends OnClick (and other button messages) with SendMessage; the host does that here.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UIButton : MonoBehaviour { }
