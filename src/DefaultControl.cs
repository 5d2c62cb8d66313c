/*
 * Dims or restores a fixed set of scene controls, each held as a renderer found by object name in
 * Start. A short code string selects a slot from 3 to 27. The slot's flag in the shared
 * isIMGDefault array is set or cleared, and that renderer's material colour switches between
 * half-transparent white and opaque white. Start must run before either method, because it builds
 * both arrays and the colours. The codes Keep, Like and Down return without changing anything.
 */
using UnityEngine;

public class DefaultControl : MonoBehaviour {

	/// <summary>
	/// Slot picked by the last matched code; it is a field, so its value carries over between
	/// calls.
	/// </summary>
	private int ControlNum;
	private int i;
	/// <summary>
	/// Static, one flag per slot, true while that control is dimmed; it is shared by every instance
	/// and reassigned by each Start.
	/// </summary>
	static public bool[] isIMGDefault;
	private Renderer[] ControlRenderer;
	/// <summary>
	/// Static like originColor; Start sets it to white with alpha 0.5.
	/// </summary>
	static public Color halfColor;
	static public Color originColor;
	
	private void Start () {
		originColor = Color.white;
		halfColor = originColor;
		halfColor.a = 0.5f;
		// The arrays have 30 slots but only 3 to 27 are filled, so slots 0 to 2 and 28 to 29 stay
		// null in ControlRenderer.
		ControlRenderer = new Renderer[30];
		isIMGDefault = new bool[30];
		// GameObject.Find returns null when no active object has the name, and GetComponent on
		// that throws, so every named object must be active when Start runs.
		ControlRenderer [3] = GameObject.Find ("LockScreen").GetComponent<Renderer> ();
		ControlRenderer [4] = GameObject.Find ("LowQuality").GetComponent<Renderer> ();
		ControlRenderer [5] = GameObject.Find ("MiddleQuality").GetComponent<Renderer> ();
		ControlRenderer [6] = GameObject.Find ("HighQuality").GetComponent<Renderer> ();
		ControlRenderer [7] = GameObject.Find ("HDQuality").GetComponent<Renderer> ();
		ControlRenderer [8] = GameObject.Find ("ScreenPlane").GetComponent<Renderer> ();
		ControlRenderer [9] = GameObject.Find ("ScreenCinema").GetComponent<Renderer> ();
		ControlRenderer [10] = GameObject.Find ("Screen180").GetComponent<Renderer> ();
		ControlRenderer [11] = GameObject.Find ("Screen360").GetComponent<Renderer> ();
		ControlRenderer [12] = GameObject.Find ("ScreenNormal").GetComponent<Renderer> ();
		ControlRenderer [13] = GameObject.Find ("ScreenLR").GetComponent<Renderer> ();
		ControlRenderer [14] = GameObject.Find ("ScreenUD").GetComponent<Renderer> ();
		ControlRenderer [15] = GameObject.Find ("ScreenReverseLR").GetComponent<Renderer> ();
		ControlRenderer [16] = GameObject.Find ("ScreenReverseUD").GetComponent<Renderer> ();
		ControlRenderer [17] = GameObject.Find ("ScreenRate0").GetComponent<Renderer> ();
		ControlRenderer [18] = GameObject.Find ("ScreenRate1").GetComponent<Renderer> ();
		ControlRenderer [19] = GameObject.Find ("ScreenRate2").GetComponent<Renderer> ();
		ControlRenderer [20] = GameObject.Find ("ScreenRate3").GetComponent<Renderer> ();
		ControlRenderer [21] = GameObject.Find ("ScaleNowBar").GetComponent<Renderer> ();
		ControlRenderer [22] = GameObject.Find ("ScaleTargetButton").GetComponent<Renderer> ();
		ControlRenderer [23] = GameObject.Find ("SubtitleOnOff").GetComponent<Renderer> ();
		ControlRenderer [24] = GameObject.Find ("SubtitleBold").GetComponent<Renderer> ();
		ControlRenderer [25] = GameObject.Find ("SubtitleScale1").GetComponent<Renderer> ();
		ControlRenderer [26] = GameObject.Find ("SubtitleScale2").GetComponent<Renderer> ();
		ControlRenderer [27] = GameObject.Find ("SubtitleScale3").GetComponent<Renderer> ();

		// Every control starts undimmed, which matches the opaque colour the renderers are
		// expected to have.
		for (i=0; i<30; i++)
			isIMGDefault [i] = false;
	}
		
	private void DefaultHideObject(string _ObjectName)
	{
		// Maps a code to a slot whose renderer was assigned in Start, e.g. "ScR2" gives 19, the
		// ScreenRate2 renderer.
		switch (_ObjectName) 
		{
		// Control_BottomRight_3
		case "Keep":
			// Returning here skips the flag and colour lines below, so these three codes leave
			// every control untouched.
			return;
		case "Like":
			return;
		case "Down":
			return;
			// Control_BottomRight_0
		case "Lock":
			ControlNum = 3;
			break;
		case "LoQu":
			ControlNum = 4;
			break;
		case "MiQu":
			ControlNum = 5;
			break;
		case "HiQu":
			ControlNum = 6;
			break;
		case "HDQu":
			ControlNum = 7;
			break;
			// Control_BottomRight_1
		case "SPla":
			ControlNum = 8;
			break;
		case "SCin":
			ControlNum = 9;
			break;
		case "S180":
			ControlNum = 10;
			break;
		case "S360":
			ControlNum = 11;
			break;
			// Control_BottomRight_2
		case "ScNo":
			ControlNum = 12;
			break;
		case "ScLR":
			ControlNum = 13;
			break;
		case "ScUD":
			ControlNum = 14;
			break;
		case "ReLR":
			ControlNum = 15;
			break;
		case "ReUD":
			ControlNum = 16;
			break;
		case "ScR0":
			ControlNum = 17;
			break;
		case "ScR1":
			ControlNum = 18;
			break;
		case "ScR2":
			ControlNum = 19;
			break;
		case "ScR3":
			ControlNum = 20;
			break;
		case "ScNB":
			ControlNum = 21;
			break;
		case "ScTB":
			ControlNum = 22;
			break;
			// Control_BottomRight_4
		case "STOF":
			ControlNum = 23;
			break;
		case "Bold":
			ControlNum = 24;
			break;
		case "STS1":
			ControlNum = 25;
			break;
		case "STS2":
			ControlNum = 26;
			break;
		case "STS3":
			ControlNum = 27;
			break;
		}
		// There is no default case, so a code not listed leaves ControlNum as it was after the
		// previous call.
		isIMGDefault [ControlNum] = true;
		// Reading .material gives this renderer its own material instance, so only this control's
		// colour changes.
		ControlRenderer[ControlNum].material.color = halfColor;
	}
		
	/// <summary>
	/// Same code-to-slot table as DefaultHideObject, so both switches must be changed together.
	/// </summary>
	private void DefaultShowObject(string _ObjectName)
	{
		switch(_ObjectName)
		{
		// Control_BottomRight_3
		case "Keep":
			return;
		case "Like":
			return;
		case "Down":
			return;
		// Control_BottomRight_0
		case "Lock":
			ControlNum = 3;
			break;
		case "LoQu":
			ControlNum = 4;
			break;
		case "MiQu":
			ControlNum = 5;
			break;
		case "HiQu":
			ControlNum = 6;
			break;
		case "HDQu":
			ControlNum = 7;
			break;
		// Control_BottomRight_1
		case "SPla":
			ControlNum = 8;
			break;
		case "SCin":
			ControlNum = 9;
			break;
		case "S180":
			ControlNum = 10;
			break;
		case "S360":
			ControlNum = 11;
			break;
		// Control_BottomRight_2
		case "ScNo":
			ControlNum = 12;
			break;
		case "ScLR":
			ControlNum = 13;
			break;
		case "ScUD":
			ControlNum = 14;
			break;
		case "ReLR":
			ControlNum = 15;
			break;
		case "ReUD":
			ControlNum = 16;
			break;
		case "ScR0":
			ControlNum = 17;
			break;
		case "ScR1":
			ControlNum = 18;
			break;
		case "ScR2":
			ControlNum = 19;
			break;
		case "ScR3":
			ControlNum = 20;
			break;
		case "ScNB":
			ControlNum = 21;
			break;
		case "ScTB":
			ControlNum = 22;
			break;
		// Control_BottomRight_4
		case "STOF":
			ControlNum = 23;
			break;
		case "Bold":
			ControlNum = 24;
			break;
		case "STS1":
			ControlNum = 25;
			break;
		case "STS2":
			ControlNum = 26;
			break;
		case "STS3":
			ControlNum = 27;
			break;
		}
		isIMGDefault [ControlNum] = false;
		// Restores full opacity by using originColor, which differs from halfColor only in alpha.
		ControlRenderer[ControlNum].material.color = originColor;
	}

}
