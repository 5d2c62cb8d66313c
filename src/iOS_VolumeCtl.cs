/*
 * Wraps native volume calls. Construction and GetVolume read the current level into volume.
 * ChangeVolume records the requested value and then applies it natively.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class iOS_VolumeCtl {

	public float volume;

    [DllImport("__Internal")]
    static extern float iOS_requestCurrentVolume();

    [DllImport("__Internal")]
    static extern void iOS_requestChangeVolume(float value);

    public iOS_VolumeCtl() 
    {
		volume = iOS_requestCurrentVolume ();
    }

	public float GetVolume()
	{
		volume = iOS_requestCurrentVolume ();
		return volume;
	}


	public void ChangeVolume(float value)
	{
		// volume keeps the requested value as it was passed and does not re-read the device.
		volume = value;
		iOS_requestChangeVolume (value);
	}

}
