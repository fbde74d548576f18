/*
 * Runs in edit mode to inspect colours. Whenever targetTexture changes, it ranks all of the
 * texture's pixels and keeps the listCount colours with the highest red, blue and green values.
 * Every frame it also copies targetText's colour into targetColor and currentMax. preTexture
 * remembers the last texture analysed, so the pixel pass runs only again after a change.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ExtensityMethodLibrary;


[ExecuteInEditMode]
public class CarColorShow : MonoBehaviour
{
    public Text targetText;
    public Color32 targetColor;
    public ColorValue currentMax;

    public int listCount = 3;
    public List<ColorValue> maxR=new List<ColorValue>();
    public List<ColorValue> maxB=new List<ColorValue>();
    public List<ColorValue> maxG=new List<ColorValue>();

    public Texture2D targetTexture;
    public Texture2D preTexture;

    void Start()
    {

    }

    void Update()
    {
        // Comparing with preTexture limits the full pixel sort to frames where the texture
        // reference changed.
        if (targetTexture != preTexture)
        {
            UpdateValue();
        }

        if (targetText != null)
        {
            targetColor = targetText.color;
        }

        currentMax.SetColor(targetColor);
    }

    [ContextMenu("UpdateValue")]
    public void UpdateValue()
    {
        if (targetTexture == null)
        {
            return;
        }

        preTexture = targetTexture;

        List<Color32> colors = new List<Color32>();
        // GetPixels32 requires a readable texture; each pixel becomes one list entry.
        colors.AddRange(targetTexture.GetPixels32());

        // FloatCompare puts larger values first, so index 0 holds the highest red value.
        colors.Sort(delegate(Color32 a, Color32 b)
            {
                return FloatCompare(a.r, b.r);
            });

        maxR.Clear();

        // For example, with listCount 3 and red values 10, 250, 90 and 200, maxR ends up holding
        // the pixels with 250, 200 and 90.
        for (int i = 0; i < listCount; i++)
        {
            ColorValue item = new ColorValue();
            item.SetColor(colors[i]);

            maxR.Add(item);
        }

        // The same list is sorted again in place for each channel, and List.Sort is unstable, so
        // tied colours can appear in any order.
        colors.Sort(delegate(Color32 a, Color32 b)
            {
                return FloatCompare(a.b, b.b);
            });

        maxB.Clear();

        for (int i = 0; i < listCount; i++)
        {
            ColorValue item = new ColorValue();
            item.SetColor(colors[i]);

            maxB.Add(item);
        }

        colors.Sort(delegate(Color32 a, Color32 b)
            {
                return FloatCompare(a.g, b.g);
            });       

        maxG.Clear();

        for (int i = 0; i < listCount; i++)
        {
            ColorValue item = new ColorValue();
            item.SetColor(colors[i]);

            maxG.Add(item);
        } 
    }

    /// <summary>
    /// The comparison is reversed for descending order: FloatCompare(5, 3) returns -1, which places
    /// 5 first.
    /// </summary>
    public int FloatCompare(float a, float b)
    {
       if(a > b)
        {
            return -1;
        }
       else if(a < b)
        {
            return 1;
        }

        return 0;
    }
}
