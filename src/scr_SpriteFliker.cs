using UnityEngine;

/// <summary>
/// Pulses the sprite's grey level between minFlik and maxFlik. When flickering is turned off, the
/// original colour is restored.
/// </summary>
public class scr_SpriteFliker : MonoBehaviour
{
	public float minFlik = 0.5f;								// Color minimum de flikage.
	public float maxFlik = 1f;									// Color maximum de flikage.
	public float step = 0.05f;									// Pas de changement de couleur durant le flikage.
	/// <summary>
	/// This value is used as a modulus, so it must be at least 1. With 3, the colour changes on
	/// every third FixedUpdate.
	/// </summary>
	public int frameForFlik;									// Nombre de frame avant changement de Color flicking 60 frames = 1s.
	
	bool                    _addColor;							// Est ce que l'on ajout ou l'on retire de la color.
	float                   colorFlik;							// Couleur temporaire du flikage.
    bool					_fliker = true;						// Activer ou non le flikage.
	Color					_colorOrigin;						// Se rajouter a la color actuel.
	int						_currentFrameForFlik=0;				// Cpt de frames anciens

	void Start () 
	{		
        // Keeps the bounds and step inside the 0 to 1 range of a colour channel.
        if (minFlik < 0){minFlik = 0;}
		if (maxFlik > 1){maxFlik = 1;}
		if (step > 1){step = 1;}
		if (step < 0){step = 0;}
		_colorOrigin = GetComponent<SpriteRenderer>().color;

        _addColor = false;
        // Starts at the brightest level and fades down first.
        colorFlik = maxFlik;
	}
	
	void FixedUpdate ()
	{
		
		if(_fliker)
		{
            if(_addColor)
            {
                if ((_currentFrameForFlik%frameForFlik)==0)
                {
                    colorFlik += step;
                    // The direction flips once a bound is reached or passed. A step that does not
                    // divide the range evenly can overshoot a bound by less than one step.
                    if(colorFlik>=maxFlik)
					{
						_addColor = false;
                    }
                }
            }
            else
            {
                if((_currentFrameForFlik%frameForFlik)==0)
                {
                    colorFlik -= step;
                    if (colorFlik <= minFlik)
                    {
                        _addColor = true;
                    }
                }
            }
            Color newColor = new Color(colorFlik,colorFlik,colorFlik,255);
            GetComponent<SpriteRenderer>().color = newColor;
			_currentFrameForFlik++;
		}
		else if(GetComponent<SpriteRenderer>().color != _colorOrigin)
		{
			GetComponent<SpriteRenderer>().color = _colorOrigin;
		}
	}
	public bool Fliker
	{
		set
		{
			_fliker = value;
		}
		get
		{
			return _fliker;
		}
	}
}
