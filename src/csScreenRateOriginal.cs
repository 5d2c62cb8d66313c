/*
 * Keeps a TextMesh label showing the screen mode: "Original" for EScreen.PLANE and "2.35:1" for
 * any other mode.
 */
using UnityEngine;

public class csScreenRateOriginal : MonoBehaviour
{
	EScreen			m_ESKind;
	bool			m_bInit;

	private void Update()
	{
		if (!m_bInit)
		{
			if (GetComponent<TextMesh>() != null)
			{
				this.GetComponent<TextMesh>().text = "Original";
				m_bInit = true;
			}
		}
		else
		{
			// Rewrites only when the mode changes.
			if (m_ESKind != DataBundle.m_eScreenMode)
			{
				m_ESKind = DataBundle.m_eScreenMode;
				this.GetComponent<TextMesh>().text = (m_ESKind == EScreen.PLANE) ? "Original" : "2.35:1";
			}
		}
	}
}
