using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes a list of copies of its template under the template's parent, in sibling order; the
/// template itself is the first entry.
/// </summary>
public class LevelListMaker : MonoBehaviour
{
    public GameObject template;

    public List<GameObject> MakeList(int count)
    {
        List<GameObject> list = new List<GameObject>();
        template.SetActive(count > 0);
        for (int i = 0; i < count; i++)
        {
            GameObject item = template;
            if (i > 0)
            {
                // Keeps the template's local pose; a layout on the parent places the copies.
                item = Instantiate(template);
                item.name = template.name + i;
                item.transform.SetParent(template.transform.parent);
                item.transform.SetSiblingIndex(list[i - 1].transform.GetSiblingIndex() + 1);
            }
            list.Add(item);
        }
        return list;
    }
}
