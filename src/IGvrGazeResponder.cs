using UnityEngine;

/// <summary>Defines an interface for input responders to receive Gaze events.</summary>
public interface IGvrGazeResponder
{
    // Called once when the gaze starts hitting the object. Between the first frame when this is called,
    // and when OnGazeExit is raised, the object can generally expect to see Input.GetButtonDown("Cardboard_Trigger returns true
    // (for mouse simulation, Input.GetButton("Fire1") returns true).
    // This method is not guaranteed to be called on the same GameObject as either pointers's OnPointerClick method,
    // if the IPointerClickHandler interface is implemented, or ISelectHandler's OnSelect method. It can also be
    // called on a disabled GameObject, unlike those two methods.
    void OnGazeEnter();

    // Called once when the gaze no longer hits the object. Between when OnGazeEnter is raised and the first frame where this method is called,
    // the user will typically see Input.GetButtonDown("Cardboard_Trigger return true (for mouse simulation, Input.GetButton("Fire1") returns true).
    void OnGazeExit();

    // Between OnGazeEnter and OnGazeExit, will be called every time the user triggers the gaze action. Usually one frame will pass
    // in between these two calls, but could happen on the next frame (or even in the same frame). The user triggers
    // the gaze action in Cardboard by magnetic triggering the Cardboard device; in 3D-mouse by
    // pressing the left mouse button.
    void OnGazeTrigger();
}
