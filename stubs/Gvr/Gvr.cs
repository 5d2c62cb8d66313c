/*
 * Stand-in of the Google VR SDK: the viewer (its settings kept and readable), the head that tracks
 * the phone's rotation (a plain behaviour here), and the controller state type.
 */
using UnityEngine;

public class GvrViewer : MonoBehaviour
{
    public enum DistortionCorrectionMethod { None, Unity }

    public bool EnableSettingsButton = true;
    public bool VRModeEnabled = true;
    public DistortionCorrectionMethod DistortionCorrection = DistortionCorrectionMethod.Unity;

    public static GvrViewer Instance => FindObjectOfType<GvrViewer>();
}

public class GvrHead : MonoBehaviour { }

namespace Gvr.Internal
{
    public class ControllerState { }
}
