/*
 * Scales a UI element for the current screen against a 2280×1080 reference, using the smaller of
 * the width and height ratios for both axes so proportions hold, and scales its anchored position
 * by the same factor.
 */
using UnityEngine;

public class UIScaleAdapter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        ScreenUISelfAdptation(gameObject.transform);
    }

    /// <summary>
    /// 屏幕适配
    /// </summary>
    public void ScreenUISelfAdptation(Transform scaleUI)
    {
        //缩放比:屏幕宽度/完美适配宽度
        float ladderX = (float)Screen.width / 2280;
        float ladderY = (float)Screen.height / 1080;

        //用缩放比小的一个进行适配
        if (ladderX < ladderY)
        {
            // E.g. on 1920×1080, ladderX is about 0.842 and ladderY is 1, so both become 0.842 and
            // an anchored position of (100, 50) becomes (84.2, 42.1).
            ladderY = ladderX;
        }
        else
        {
            ladderX = ladderY;
        }

        //起始UI坐标需要整体一起缩放
        float x = scaleUI.GetComponent<RectTransform>().anchoredPosition.x * ladderX;
        float y = scaleUI.GetComponent<RectTransform>().anchoredPosition.y * ladderY;

        //整体缩放(最终大小乘以缩放比)
        scaleUI.localScale = new Vector3(gameObject.transform.localScale.x * ladderX, gameObject.transform.localScale.y * ladderY, 1);
        //起始UI位置赋值
        scaleUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
    }
}
