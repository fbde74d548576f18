/*
 * Lays out targetRoot's children on a grid, in edit mode and play mode, whenever
 * executeInEditModeFlag is set and the offset, row count, column count or child count has changed
 * since the last layout. SortPosition stores those values as the new baseline, so the check stays
 * false until something changes again.
 */
using UnityEngine;
using ExtensityMethodLibrary;

[ExecuteInEditMode]
public class GridSetPosition : MonoBehaviour {
	public Transform targetRoot;
	public Vector3 startPosition = Vector3.zero;
	public Vector3 offset = new Vector3 (10f, 0f, 10f);
	public Vector3 oldOffset;

	public int columnCount = 5;
	public int oldcolumnCount;

	public int rowCount = 5;
	public int oldRowCount = 5;

	public bool executeInEditModeFlag;
	public int oldChildCount;

	void Start () {

	}

	void Update () {
		if (executeInEditModeFlag) {
			if (CheckNeedSortPosition () == true) {
				SortPosition ();
			}
		}
	}

	public bool CheckNeedSortPosition () {
		if (targetRoot == null) {
			return false;
		}

		if (offset.x != oldOffset.x ||
		    offset.y != oldOffset.y ||
		    offset.z != oldOffset.z ||
		    columnCount != oldcolumnCount ||
		    rowCount != oldRowCount ||
		    oldChildCount != targetRoot.childCount) {
			return true;
		}

		return false;
	}

	[ContextMenu("SortPosition")]
	public void SortPosition () {
		oldOffset = offset;

		Vector3 targetLocalPosition = Vector3.zero;

		oldChildCount = targetRoot.childCount; 
		oldcolumnCount = columnCount;
		oldRowCount = rowCount;

		for (int i = 0; i < targetRoot.childCount; i++) {
			// Columns run along x, rows along z, and each full rows-by-columns layer steps up y.
			// With a 5 by 5 grid and offset (10,0,10), child 27 lands at (20,0,0) plus
			// startPosition.
			targetLocalPosition = new Vector3 (offset.x * (i % columnCount), offset.y * (i / (rowCount * columnCount)), offset.z * ((i % (rowCount * columnCount)) / columnCount)) + startPosition;

			targetRoot.GetChild (i).localPosition = targetLocalPosition;
		}
	}
}
