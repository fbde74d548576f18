/*
 * Shows the player's money as text, re-read every half second from the shared user data, with
 * optional thousands separators. On start it checks the loaded scene: in the configured scene the
 * add button is disabled and the background gets the disabled sprite; in any other scene the
 * button is enabled and the normal sprite is used.
 */
using UnityEngine;
using UnityEngine.UI;
public class Coins : MonoBehaviour {
    public Text text;

    public bool separatedNumber = true;
    public Button addButton;
    public Image addButtonImage;
    public Image bg;
    public Sprite normalSprite;
    public Sprite disableAddButtonSprite;
    public string disableAddButtonSceneName = "Shop";
	// Use this for initialization
	void Start () {
        if (addButton != null && Application.loadedLevelName == disableAddButtonSceneName)
        { 
            addButton.enabled = false;
            bg.sprite = disableAddButtonSprite;
            if (addButtonImage != null)
            {
                addButtonImage.enabled = false;
            }
        }
        else
        {
            if (addButton != null)
            {
                addButton.enabled = true;
            }
            if (addButtonImage != null)
            {
                addButtonImage.enabled = true;
            }
            bg.sprite = normalSprite;
        }
		// The method is found by this string name, so renaming FreashCoins silently stops the
		// refresh. Polling keeps the text current without any change notification.
		InvokeRepeating("FreashCoins",0.01f,0.5f);
	}

    [ContextMenu("FreashCoins")]
    void FreashCoins()
    {
        text.text = string.Empty + Main.Sington().GetUserData().money;
        if (separatedNumber)
        {
            text.text = ToSeparatedNumber(text.text);
        }
    }

    public void OnShop()
    {
        ChangeScene.StartChange("Shop", 2f);
    }

    /// <summary>
    /// Inserts the separator every targetSeparatedCount digits to the left of the last dot. It
    /// scans right to left, so each insertion never shifts indices still to be visited. Example:
    /// "1234567" becomes "1,234,567", and "1234.5" becomes "1,234.5" with the fraction untouched.
    /// </summary>
    public static string ToSeparatedNumber(string targetString, int targetSeparatedCount = 3,string targetSeparatedString = ",")
    {
        string result = targetString;
        int digitCount = 0;
        int pointIndex = targetString.LastIndexOf(".");

        if (pointIndex == -1)
        {
            pointIndex = targetString.Length;
        }

        for (int index = (pointIndex - 1); index >= 0; index--)
        {
            digitCount++;
            if (digitCount % targetSeparatedCount == 0 && digitCount != 0 && index != 0)
            {
                Debug.Log("temp : " + digitCount + " Index : " + index);
                result = result.Insert(index, targetSeparatedString);
            }
        }
        Debug.Log("OldCount");
        return result;
    }
}
