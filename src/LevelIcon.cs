/*
 * Shows one level button in a level select grid, either locked or unlocked with its number and
 * earned stars. Clicking an unlocked button stores the level as the current one, loads it and logs
 * an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIcon : MonoBehaviour {

    public ImageNumberFont levelText;
    public Image lockimage;
    public Image[] stars;
    public Image star;
    public Sprite lightStar;
    public Sprite darkStar;
    public int level;
    public int starCount;
    public bool islock;
    public bool hideDarkStar = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    [ContextMenu("SetLock")]
    public void SetLock()
    {
        islock = true;
        lockimage.enabled = true;
        // Scaling to zero hides the star group without deactivating it; SetUnLock restores scale
        // one.
        star.transform.localScale = Vector3.zero;
        levelText.gameObject.SetActive(false);
    }
    [ContextMenu("SetUnLock")]
    public void SetUnLock()
    {
        islock = false;
        lockimage.enabled = false;
        star.transform.localScale = Vector3.one;
        levelText.gameObject.SetActive(true);
        levelText.SetText("" + level);
        for (int i = 0; i < stars.Length; i++)
        {
            // With starCount 2 and three stars, the first two get the lit sprite and the third
            // gets the dark one, and it is also deactivated when hideDarkStar is set.
            if (i < starCount)
            {
                stars[i].sprite = lightStar;
            }
            else 
            {
                stars[i].sprite = darkStar;
                if (hideDarkStar)
                {
                    stars[i].gameObject.SetActive(false);
                }
            }
        }
    }
    public void OnClick() {
        // The click sound plays even when the level is locked.
        MasterAudio.PlaySound("Menu_Click01");
        if (!islock)
        {
            // The current level is set before loading, so the level load can read it.
            Main.Sington().GetUserData().nowlevel = level;
            CarParkGameRule.LoadCurrentLevel();
            GoogleAnalytics.Client.SendEventHit("PlayLevel", "Level" + level, "money", 0);
        }
    }
}
