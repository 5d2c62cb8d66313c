/*
 * Assigns sprite draw order once, at start. Every SpriteRenderer under this object, including the
 * object itself, gets a sortingOrder chosen by its exact name. The position marker and scale
 * button end up above the bars, the bars above all other sprites, and the focus highlights and bar
 * selection background below everything.
 */
using System;
using UnityEngine;

/*! 
MainScene Canvas Layer 표시되는 우선순위를 제어하는 Class
Canvas 에서 특정 Object 표시되는 우선순위 SortingOrder 제어
*/
public class csSettingDepth : MonoBehaviour
{
    void Start()
    {
        SpriteRenderer[] SprRendChild = GetComponentsInChildren<SpriteRenderer>();
        if (SprRendChild != null)
        {
            for (int i = 0; i < SprRendChild.Length; i++)
            {
                // Names must match exactly and case-sensitively, so a renamed sprite silently
                // falls through to the default order.
                if (SprRendChild[i].name.Equals("NowBar") || SprRendChild[i].name.Equals("ScaleNowBar"))
                {
                    SprRendChild[i].sortingOrder = 3;
                }
                else if (SprRendChild[i].name.Equals("NowPoint"))
                {
                    SprRendChild[i].sortingOrder = 4;
                }
                else if (SprRendChild[i].name.Equals("ScaleTargetButton"))
                {
                    SprRendChild[i].sortingOrder = 4;
                }
                else if (SprRendChild[i].name.Equals("RatioFocus"))
                {
                    SprRendChild[i].sortingOrder = -1;
                }
                else if (SprRendChild[i].name.Equals("barselectbg"))
                {
                    SprRendChild[i].sortingOrder = -2;
                }
                else if (SprRendChild[i].name.Equals("CaptionSizeFocus"))
                {
                    SprRendChild[i].sortingOrder = -1;
                }
                else if (SprRendChild[i].name.Equals("EncodeFocus"))
                {
                    SprRendChild[i].sortingOrder = -1;
                }
                else
                {
                    // Any other sprite gets 2, which keeps it below the bars at 3 and above the
                    // focus highlights at -1 and -2.
                    SprRendChild[i].sortingOrder = 2;
                }
            }
        }
    }
}
