/*
 * Fits this RectTransform's anchors to the screen's safe area once on Awake, turning the safe
 * area's pixel bounds into 0–1 screen fractions and clamping them to the screen edges.
 */
using UnityEngine;

public class IphoneCanvasFixer : MonoBehaviour
{
    private RectTransform rect;

    void Awake()
    {
        rect = GetComponent<RectTransform>();

        ApplySafeArea();
    }

    private void ApplySafeArea()
    {
        var safeArea = Screen.safeArea;

        var offSetMin = safeArea.position;
        var offSetMax = safeArea.position + safeArea.size;

        // For example, on a 1125x2436 screen with a safe area at (0,102) sized 1125x2234, the
        // anchors become (0, 0.042) to (1, 0.959).
        offSetMin.x /= Screen.width;
        offSetMin.y /= Screen.height;
        offSetMax.x /= Screen.width;
        offSetMax.y /= Screen.height;

        if (offSetMin.x <= 0)
            offSetMin.x = 0;
        if (offSetMin.y <= 0)
            offSetMin.y = 0;
        if (offSetMax.x >= 1)
            offSetMax.x = 1;
        if (offSetMax.y >= 1)
            offSetMax.y = 1;

        rect.anchorMin = offSetMin;
        rect.anchorMax = offSetMax;
    }
}
