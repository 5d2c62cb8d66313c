/*
 * Declares the contract a controller backend meets: it is told when the app pauses and resumes,
 * and it fills a caller-supplied ControllerState on each read.
 */
using UnityEngine;

namespace Gvr.Internal {
  interface IControllerProvider {
    /// <summary>
    /// Called when the main unity activity is paused.
    /// </summary>
    void OnPause();

    /// <summary>
    /// Called when the main unity activity is resumed.
    /// </summary>
    void OnResume();

    /// <summary>
    /// Reads the state from the controller into the provided GvrControllerState.
    /// </summary>
    /// <param name="outState">State.</param>
    void ReadState(ControllerState outState);
  }
}
