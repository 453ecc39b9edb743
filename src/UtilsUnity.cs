/*
 * Helpers for screen-space UI that find the first active object tagged Canvas and build on it:
 * they read its scale factor, clamp a panel's screen position so the panel stays on screen, and
 * raycast a point against that canvas's graphics. Visibility is switched through a CanvasGroup,
 * which is added on demand, instead of by deactivating the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

class UtilsUnity
{
    public enum Align
    {
        ALIGN_LEFT_TOP,
        ALIGN_RIGHT_TOP,
        ALIGN_LEFT_BOTTOM,
        ALIGN_RIGHT_BOTTOM,
        ALIGN_CENTER
    }

    public static Vector3 GetPositionInScreen(Vector3 position, Vector2 size, Align align = Align.ALIGN_RIGHT_BOTTOM)
    {
        // The point is nudged 10 pixels left and down before any clamping.
        Vector3 result = position + new Vector3(-10, -10);

        // 计算缩放
        float canvasScale = 1f;
        Canvas canvas = GetCanvas();
        if (null != canvas)
        {
            canvasScale = canvas.scaleFactor;
        }
        // Size is in canvas units, so it is scaled to pixels; when no canvas is found the factor
        // stays 1.
        size *= canvasScale;

        // 根据定位规则做位置上的约束
        switch (align)
        {
            // Each case treats the point as the named corner, or the centre, of the panel and
            // keeps the whole panel inside Screen.width by Screen.height.
            case Align.ALIGN_LEFT_TOP:
                result.x = Mathf.Clamp(result.x, 0, Screen.width - size.x);
                result.y = Mathf.Clamp(result.y, size.y, Screen.height);
                break;
            case Align.ALIGN_RIGHT_TOP:
                result.x = Mathf.Clamp(result.x, size.x, Screen.width);
                result.y = Mathf.Clamp(result.y, size.y, Screen.height);
                break;
            case Align.ALIGN_LEFT_BOTTOM:
                result.x = Mathf.Clamp(result.x, 0, Screen.width - size.x);
                result.y = Mathf.Clamp(result.y, 0, Screen.height - size.y);
                break;
            // Here the point is the bottom-right corner. For example, position (5, 500), size
            // (100, 50) and scale 2 give result (-5, 490), and x is clamped up to 200.
            case Align.ALIGN_RIGHT_BOTTOM:
                result.x = Mathf.Clamp(result.x, size.x, Screen.width);
                result.y = Mathf.Clamp(result.y, 0, Screen.height - size.y);
                break;
            case Align.ALIGN_CENTER:
                result.x = Mathf.Clamp(result.x, size.x / 2, Screen.width - size.x / 2);
                result.y = Mathf.Clamp(result.y, size.y / 2, Screen.height - size.y / 2);
                break;
        }
        return result;
    }

    // GetActiveCanvas
    public static Canvas GetCanvas()
    {
        foreach (GameObject ui in GameObject.FindGameObjectsWithTag("Canvas"))
        {
            // activeSelf checks only the object's own flag, not its parents', and the first match
            // found is returned.
            if (ui.activeSelf && ui.GetComponent<Canvas>())
            {
                return ui.GetComponent<Canvas>();
            }
        }
        return null;
    }

    // GetCanvasScaleFactor
    public static float GetCanvasScale()
    {
        float canvasScale = 1f;
        Canvas canvas = GetCanvas();
        if (canvas)
        {
            canvasScale = canvas.scaleFactor;
        }
        return canvasScale;
    }

    // SetGUIVisible
    public static void SetGUIActive(GameObject gameObject, bool isVisible)
    {
        // Hiding sets alpha to zero and stops the group blocking raycasts, so the GameObject
        // itself stays active.
        float alpha = isVisible ? 1 : 0;
        CanvasGroup canvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (!canvasGroup)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        canvasGroup.alpha = alpha;
        canvasGroup.blocksRaycasts = isVisible;
    }

    public static bool IsGUIActive(GameObject gameObject)
    {
        CanvasGroup canvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (!canvasGroup)
        {
            // Adding a group here is a side effect, and a new CanvasGroup starts at alpha 1, so
            // such an object reports as visible.
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        // The 0.01 threshold counts nearly transparent groups as hidden.
        return canvasGroup.alpha > 0.01;
    }

    public static bool IsOnUI(Vector3 pos)
    {
        Canvas canvas = GetCanvas();
        if (canvas == null)
        {
            return false;
        }

        // Only this canvas's GraphicRaycaster is tested, so other canvases are ignored, and pos.z
        // is dropped.
        var gr = canvas.GetComponent<GraphicRaycaster>();
        if (gr == null)
        {
            return false;
        }

        var ed = new PointerEventData(EventSystem.current);
        ed.position = new Vector2(pos.x, pos.y);
        ed.delta = Vector2.zero;
        ed.scrollDelta = Vector2.zero;
        var results = new List<RaycastResult>();
        gr.Raycast(ed, results);
        return results.Count > 0;
    }
}
