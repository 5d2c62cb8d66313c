/*
 * Wraps native brightness calls. Construction and GetBright read the current level into bright.
 * ChangeBright records the requested value and then applies it natively.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class iOS_BrightCtl {

	public float bright;

    [DllImport("__Internal")]
    static extern float iOS_requestCurrentBright();

    [DllImport("__Internal")]
    static extern void iOS_requestChangeBright(float value);

	public iOS_BrightCtl() 
	{
		bright = iOS_requestCurrentBright ();
	}

	public float GetBright()
	{
		bright = iOS_requestCurrentBright ();
		return bright;
	}
		
	public void ChangeBright(float value)
	{
		// bright keeps the requested value as it was passed and does not re-read the device.
		bright = value;
		iOS_requestChangeBright (value);
	}
}
