/*
 * Forwards each knock callback to GetKnockEvent subscribers. The public iOS_startDetectKnock
 * starts detection.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class iOS_KnockCtl 
	: MonoBehaviour
{
      
    bool knocked;

    [DllImport("__Internal")]
    public static extern void iOS_startDetectKnock();

	public event Action GetKnockEvent;

	public void Knocked(string message)
	{
		GetKnockEvent ();
	}

}
