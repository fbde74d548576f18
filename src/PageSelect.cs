using UnityEngine;

/// <summary>
/// Pager over the children of content, itemsPerPage to a page: nowPage slides content so that page
/// shows. SelectType1 is the same pager under its other name, and fits both.
/// </summary>
public class PageSelect : MonoBehaviour
{
    public RectTransform content;
    public int itemsPerPage = 10;
    public float pageWidth = 800;
    public float moveSpeed = 4000;
    public int nowPage;

    /// <summary>
    /// Counted from the active children, so it follows a list made at run time; at least 1.
    /// </summary>
    public int maxPage
    {
        get
        {
            int count = 0;
            for (int i = 0; i < content.childCount; i++)
            {
                if (content.GetChild(i).gameObject.activeSelf)
                {
                    count++;
                }
            }
            return Mathf.Max(1, (count + itemsPerPage - 1) / itemsPerPage);
        }
    }

    protected void Update()
    {
        float x = Mathf.MoveTowards(content.anchoredPosition.x, -nowPage * pageWidth, moveSpeed * Time.deltaTime);
        content.anchoredPosition = new Vector2(x, content.anchoredPosition.y);
    }
}
