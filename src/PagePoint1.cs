/*
 * Draws one indicator dot per page of the linked selector, placed at even steps from an offset.
 * Every frame it gives the current page's dot the chosen sprite and gives all the others the plain
 * one, optionally re-laying out positions each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PagePoint1 : MonoBehaviour {

    public Sprite choosePoint;
    public Sprite noChoosePoint;
    public float xDistance = 10;
    public float yDistance;
    public Vector2 positionOffset;
    public PageSelect selector;
    public bool freashPositionInRuntime;
    public List<Image> points = new List<Image>();
    // Use this for initialization
    void Start () {
        points.Clear();
      
        // Dots are built 0.1 s after Start. Until then, points is empty and FreashPoint does
        // nothing.
        Invoke("Creat", 0.1f);

    }

    /// <summary>
    /// Existing dots are destroyed first, so calling this again rebuilds the row to the current
    /// maxPage instead of adding to it.
    /// </summary>
    public void Creat()
    {
        for (int i = 0; i < points.Count; i++)
        {
            if (points[i] != null)
            {
                Destroy(points[i].gameObject);
            }
        }
        points.Clear();
        for (int i = 0; i < selector.maxPage; i++)
        {
            GameObject point = new GameObject();
            // The size starts at zero; SetNativeSize in FreashPoint later sizes each dot from its
            // sprite.
            point.AddComponent<Image>().rectTransform.sizeDelta = Vector2.zero;
            point.name = "point" + i;
            point.transform.SetParent(transform);
            point.transform.localScale = Vector3.one;
            points.Add(point.GetComponent<Image>());
        }
        FreashPosition();
    }

    void FreashPosition()
    {
        for (int i = 0; i < points.Count; i++)
        {
            // Dot i sits at i steps plus the offset. For example, with xDistance 10, yDistance 0
            // and no offset, the third dot lands at (20,0).
            points[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i * xDistance, i * yDistance)+positionOffset;
        }
    }
	
    void FreashPoint()
    {
        if (points.Count != 0)
        {
            for (int i = 0; i < points.Count; i++)
            {
                points[i].sprite = noChoosePoint;
                points[i].SetNativeSize();
            }
            // nowPage must lie within 0..points.Count-1 here, or the index throws.
            points[selector.nowPage].sprite = choosePoint;
            points[selector.nowPage].SetNativeSize();
        }
    }

	// Update is called once per frame
	void Update () {
        if (freashPositionInRuntime)
        {
            FreashPosition();
        }
         FreashPoint();
    }
}
