/*
 * Unity component whose per-frame Update does nothing and holds no state.
 */
using UnityEngine;

public class iOSTextureUpDown : MonoBehaviour
{
    void Update()
    {}
};
