/*
 * Moves an arrow to the listed transform whose name equals targetName and returns whether such a
 * name was found. With no match it falls back to the first list entry, or to defaultPosition when
 * the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArrowPositionList : MonoBehaviour
{
    public Transform defaultPosition;
    public List<Transform> positionList = new List<Transform>();

    public bool CheckArrowPosiitonList(ParkingLotArrow arrow, string targetName)
    {
        bool result = false;

        for (int i = 0; i < positionList.Count; i++)
        {
            if (positionList[i].name == targetName)
            {
                arrow.SetAnchorPosition(positionList[i]);
                result = true;

                // When names repeat, the first match wins.
                break;
            }
        }

        if (!result)
        {
            if (positionList.Count > 0)
            {
                arrow.SetAnchorPosition(positionList[0]);
            }
            else {
                arrow.SetAnchorPosition(defaultPosition);    
            }
        }

        return result;
    }
}
