/*
 * Shows or hides a panel by moving it along z, between a resting point at z 20 and a popup point
 * at z -14. ShowPopup also sets the shared DataBundle.bDialogBox flag to match, while ShowLoading
 * only moves the panel.
 */
using UnityEngine;

/// <summary>
/// MainScene Canvas 팝업, Loading 출력, 숨김을 제어하기 위한 Class
/// </summary>
public class csStickState : MonoBehaviour
{
    //Local 변수
    private Vector3 m_vtOriPos = new Vector3(0f, 0f, 20f);
    private Vector3 m_vtPopupPos = new Vector3(0f, 0f, -14f);

    void Start()
    {
        // This sets the world position, but the Show methods set the local position, so the two
        // agree only while the parent's transform is identity.
        transform.position = m_vtOriPos;
    }

    /*! 
    @brief 보여줄 때 팝업 위치 (0, 0, -14), 숨길 때 초기 위치 (0, 0, 20) 로 이동
    @param[in] bShow : Panel 을 보여줄지 숨길지
    @return Bring no return value.    
    */
    public void ShowPopup(bool bShow)
    {
        transform.localPosition = bShow ? m_vtPopupPos : m_vtOriPos;
        if (bShow)
        {
            DataBundle.bDialogBox = true;
        }
        else
        {
            DataBundle.bDialogBox = false;
        }
    }

    /*! 
    @brief 보여줄 때 팝업 위치 (0, 0, -14), 숨길 때 초기 위치 (0, 0, 20) 로 이동
    @param[in] bShow : Logo 를 보여줄지 숨길지
    @return Bring no return value.    
    */
    public void ShowLoading(bool bShow)
    {
        transform.localPosition = bShow ? m_vtPopupPos : m_vtOriPos;
    }
}
