/*
 * Interface for brightness control: an init step plus hooks for app quit and pause.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Android 밝기제어
/// </summary>
public interface csIBrightCtrl      // android 전용
{
    void Init();
    void ProcEventAppQuit();            // C 가 아니라 game manager 처리 함수
    void Proc_EventAppPause(bool bVal); // bVal - pause state 값   

}
