/*
 * Shows a number string either as plain text or as a row of image slots filled with sprites from
 * an ImageNumberFontData. FillInfo does the work: it fetches one sprite per recognised character
 * and places the sprites left-aligned or right-aligned in the slots. It then hides empty slots and
 * optional leading zeros, and scales the whole object down when the active slots' widths exceed
 * limitWidth. FillInfo relies on the slot, image and layout arrays that GetItems and
 * GetLayoutElement gather from the children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageNumberFont : MonoBehaviour {

	public ImageNumberFontData fontData;

	[SerializeField]
	string _text;
	

	public Text normalText;

	public float limitWidth;

	public void SetText (string str) {
		_text = str;
		FillInfo ();
	}

	/// <summary>
	/// The plain text is hidden and shown together with this component.
	/// </summary>
	void OnDisable () {
		if (normalText != null) {
			normalText.gameObject.SetActive (false);
		}
		
	}

	void OnEnable () {
		if (normalText != null) {
			normalText.gameObject.SetActive (true);
		}
	}

	[ContextMenu("FillInfo")]
	public void FillInfo () {
		// When a plain Text is assigned it takes over, and every image slot is hidden.
		if (normalText != null) {
			normalText.text = _text;
			for (int i = 0; i < elementImages.Length; i++) {
				elements [i].SetActive (false);
			}
		} else {
			elementImageTargetSprites = fontData.GetSourceSprite (_text);

			for (int i = 0; i < elementImages.Length; i++) {
				elementImages [i].sprite = null;
				elements [i].SetActive (true);
			}
			if (fillinfoFromRight) {
				for (int i = elementImageTargetSprites.Count - 1; i >= 0; i--) {
					// Right alignment puts the sprites in the last slots: with 5 slots and the
					// text "42", the sprites go to slots 3 and 4.
					elementImages [i + (elementImages.Length - elementImageTargetSprites.Count)].sprite = elementImageTargetSprites [i];
					elementImages [elementImages.Length - elementImageTargetSprites.Count + i].SetNativeSize ();
				}
			} else {
				for (int i = 0; i < elementImageTargetSprites.Count; i++) {
					elementImages [i].sprite = elementImageTargetSprites [i];
					elementImages [i].SetNativeSize ();
				}
			}

			for (int i = 0; i < elementImages.Length; i++) {
				if (elementImages [i].sprite == null)
					elements [i].SetActive (false);
			}


			if (trimHead) {
				// Leading zeros are hidden in the slots that show them. A single "0" stays visible
				// because the last character is never trimmed.
				for (int i = 0; i < _text.Length; i++) {
					if (_text [i] == '0' && i != _text.Length - 1) {
						elements [fillinfoFromRight ? i + elementImages.Length - elementImageTargetSprites.Count : i].SetActive (false);
					} else {
						break;
					}
				}
			}

			// GetWidth sums the LayoutElement minWidth of active slots only, so it runs after slot
			// visibility is final. Example: limitWidth 100 and a width of 200 give a scale of 0.5.
			if (limitWidth > 0f) {
				GetWidth ();

				if (CurrentWidth > limitWidth) {
					targetScale = Vector3.one * limitWidth / GetWidth ();
				} else {
					targetScale = Vector3.one;
				}

				this.transform.localScale = targetScale;
			}
		}
	}

	public Vector3 targetScale;

	[ContextMenu("GetLayoutElement")]
	public void GetLayoutElement () {
		layoutElements = new LayoutElement[elements.Length];
		for (int i = 0; i < elements.Length; i++) {
			layoutElements [i] = elements [i].GetComponent<LayoutElement>();
		}

	}

	public float CurrentWidth;

	public float GetWidth () {
		CurrentWidth = 0f;

		for (int i = 0; i < elements.Length; i++) {
			if (elements [i].activeSelf) {
				CurrentWidth += layoutElements [i].minWidth;
			}
		}

		return CurrentWidth;
	}


	[ContextMenu("GetItems")]
	public void GetItems () {
		elements = new GameObject[this.transform.childCount];
		elementImages = new Image[this.transform.childCount];

		for (int i = 0; i < elements.Length; i++) {
			elements [i] = this.transform.GetChild (i).gameObject;
			elements [i].name = "Element" + (i + 1).ToString();
			// Each slot child is expected to hold its Image on its own first child.
			elementImages [i] = elements [i].transform.GetChild (0).gameObject.GetComponent<Image> ();
		}

		GetLayoutElement ();
	}

	public GameObject[] elements;
	public LayoutElement[] layoutElements;
	public Image[] elementImages;

	public List<Sprite> elementImageTargetSprites = new List<Sprite>();

	public bool trimHead = true;

	public bool fillinfoFromRight = true;
}
