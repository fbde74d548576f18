/*
 * Stores a Color32 together with its r, g and b bytes, copied into a Vector3 as floats from 0 to
 * 255.
 */
using UnityEngine;

[System.Serializable]
public class ColorValue
{
    public Color32 color;
    public Vector3 colorRGBValue;

    public void SetColor(Color32 targetColor)
    {
        color = targetColor;
        colorRGBValue.x = targetColor.r;
        colorRGBValue.y = targetColor.g;
        colorRGBValue.z = targetColor.b;
    }
}
