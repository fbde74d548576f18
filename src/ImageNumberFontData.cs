/*
 * Maps the characters of a string to sprites for ImageNumberFont. Each character is looked up
 * first in dotSpriteString, then in dollarSpriteString, then in numberSpriteString. Its position
 * in the matching string picks the sprite at the same position in the matching list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ImageNumberFontChar {
	public Sprite source;

	public int minWidth;
	public int minHeight;
}

public class ImageNumberFontData : MonoBehaviour {
	
	public ImageNumberFontChar[] temp;

	public bool refreshSpriteArray = true;

	public List<Sprite> numberSpriteArray;
	public Vector2 numberSpriteWidthAndHeight;

	public string numberSpriteString = "0123456789";

	public List<Sprite> dotSpriteArray;
	public Vector2 dotSpriteWidthAndHeight;

	public string dotSpriteString = ".";

	public List<Sprite> dollarSpriteArray;
	public Vector2 dollarSpriteWidthAndHeight;

	public string dollarSpriteString = "$";

	// Use this for initialization
	void Start () {
	
	}

	[ContextMenu("SortNumberSprite")]
	public void SortNumberSprite () {
		// Orders the number sprites by name, and GetSourceSprite indexes by this list order.
		numberSpriteArray.Sort (delegate(Sprite a, Sprite b) {
			return string.Compare (a.name,b.name);
		});
	}

	public Sprite GetSourceSprite (List<Sprite> sprites, int targetCharIndex) {
		// Returns null instead of throwing for an index outside the list.
		if (targetCharIndex >= 0 && targetCharIndex < sprites.Count) {
			return sprites [targetCharIndex];
		} else {
			return null;
		}
	}

	public List<Sprite> GetSourceSprite (string targetStr) {
		List<Sprite> returnList = new List<Sprite> ();

		for (int i = 0; i < targetStr.Length; i++) {
			int targetCharIndex = -1;

			targetCharIndex = -1;

			// A character found in none of the strings adds nothing, so the returned list can be
			// shorter than the input. In "1.5", "." matches index 0 of dotSpriteString and uses
			// dotSpriteArray[0].
			targetCharIndex = dotSpriteString.IndexOf (targetStr [i]);
			if (targetCharIndex != -1) {
				returnList.Add (dotSpriteArray [targetCharIndex]);
			} else {
				targetCharIndex = -1;

				targetCharIndex = dollarSpriteString.IndexOf (targetStr [i]);
				if (targetCharIndex != -1) {
					returnList.Add (dollarSpriteArray [targetCharIndex]);
				} else {
					targetCharIndex = -1;

					targetCharIndex = numberSpriteString.IndexOf (targetStr [i]);

					if (targetCharIndex != -1) {
						returnList.Add (numberSpriteArray [targetCharIndex]);
					}
				}
			}
		}

		return returnList;
	}
}
