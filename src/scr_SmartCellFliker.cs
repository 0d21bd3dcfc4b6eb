/*
 * Makes an object's material flicker between grey levels while the Fliker property is on, and
 * restores the original color when it is turned off. Start clamps the limits and the step into the
 * 0 to 1 range and records the original color, which must happen before the first FixedUpdate.
 * Each physics tick then moves the grey level one step toward the current limit, but only on ticks
 * that are multiples of frameForFlik. At each limit the direction reverses. For example, with
 * maxFlik 1, minFlik 0.5 and step 0.1, the level starts at 1 and falls to about 0.5. It then rises
 * back to 1, and the cycle repeats.
 */
using UnityEngine;

public class scr_SmartCellFliker : MonoBehaviour
{

    public float minFlik = 0.5f;
    public float maxFlik = 1;
	
    public float step = 0.1f;
    public int frameForFlik;

    /// <summary>
    /// While true, FixedUpdate drives the grey level; while false, it only restores the original
    /// color.
    /// </summary>
    private bool _fliker;
    /// <summary>
    /// Direction of travel: true raises the grey level, false lowers it. It starts false, so the
    /// first change is downward from maxFlik.
    /// </summary>
    private bool _addColor;
    private float colorFlik;
    private Color _colorOrigin;
    private int _currentFrameForFlik;
	void Start ()
	{
	    if (minFlik < 0)
	        minFlik = 0;
	    if (maxFlik > 1)
	        maxFlik = 1;
        if (step > 1)
            step = 1;
        if (step < 0)
            step = 0;
        _fliker = false;
        _colorOrigin = renderer.material.color;
        _addColor = false;
        colorFlik = maxFlik;
	}
	
	void FixedUpdate () 
    {
	    if (_fliker)
	    {
	        if (_addColor)
	        {
	            if (_currentFrameForFlik%frameForFlik == 0 )
	            {
                    colorFlik += step;
                    if (colorFlik >= maxFlik)
                    {
                        _addColor = false;
                    }
                }
            }
            else
	        {
	            if (_currentFrameForFlik%frameForFlik == 0)
	            {
                    colorFlik -= step;
                    if (colorFlik <= minFlik)
                    {
                        _addColor = true;
                    }
                }
            }
            // The same value goes into red, green and blue, which gives a grey of that brightness.
            Color c = new Color(colorFlik, colorFlik, colorFlik, 255);
            renderer.material.color = c;
	        // The frame counter only advances while flickering, so the step timing resumes where
	        // it left off.
	        _currentFrameForFlik++;
	    }
	    else if (renderer.material.color != _colorOrigin)
	    {
            renderer.material.color = _colorOrigin;
	    }
	}

    public bool Fliker
    {
        get { return _fliker; }
        set { _fliker = value; }
    }
}
