/*
 * Sizes a LayoutElement from its Image's rect size plus rectAdjustValue, setting the minimum and
 * preferred sizes to the same values. Reset, which Unity calls when the component is added or
 * reset in the editor, finds both components and applies the sizes.
 */
using UnityEngine;
using ExtensityMethodLibrary;
using UnityEngine.UI;

public class LayoutElementAdjust : MonoBehaviour {

	public Vector2 rectAdjustValue = Vector2.zero;

	public LayoutElement targetLayoutElement;

	public Image targetImage;

	public void Reset () {
		GetElement ();
		SetPerfectLayoutElement ();

	}

	[ContextMenu ("GetElement")]
	public void GetElement () {
		targetLayoutElement = this.gameObject.GetComponent<LayoutElement> ();
		targetImage = this.gameObject.GetComponent<Image> ();
	}

	[ContextMenu ("SetPerfectLayoutElement")]
	public void SetPerfectLayoutElement () {
		if (targetLayoutElement == null || targetImage == null) {
			return;
		}

		// The cast truncates: a height of 37.8 plus 2 gives 39.
		targetLayoutElement.minHeight = (int)(targetImage.rectTransform.sizeDelta.y + rectAdjustValue.y);
		targetLayoutElement.minWidth = (int)(targetImage.rectTransform.sizeDelta.x + rectAdjustValue.x);

		targetLayoutElement.preferredHeight = targetLayoutElement.minHeight;
		targetLayoutElement.preferredWidth = targetLayoutElement.minWidth;
	}

	void Start () {
	}

	void Update () {
	}
}
