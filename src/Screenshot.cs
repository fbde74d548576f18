/*
 * Keeps one persistent Screenshot component across scene loads and removes any duplicates at
 * Start. GetScreenShot runs a coroutine that hides the listed objects, waits for the end of the
 * frame and then restores each object's earlier active state. Static helpers build file names from
 * the scene name and local time, choose a path separator from the data path, and store the last
 * chosen save location in PlayerPrefs under the "Location" key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Screenshot : MonoBehaviour
{
    public static Screenshot instance = null;
    public List<GameObject> disableGameObject = new List<GameObject>();
    /// <summary>
    /// Index-aligned with disableGameObject and rebuilt on every capture; a null entry records
    /// false so the indexes stay matched.
    /// </summary>
    public List<bool> disableGameObjectPreState = new List<bool>();
    void Reset()
    {
        Init();
    }

    void Start()
    {
        Debug.Log(gameObject.name + " Start :" + Time.time);
        // A duplicate on another object destroys that whole object, while a duplicate on the
        // singleton's own object removes only this component.
        if (instance != null && instance != this)
        {
            if (instance.gameObject != gameObject)
            {
                Destroy(gameObject);
            }
            if (instance.gameObject == gameObject)
            {
                Destroy(this);
            }
            return;
        }
        else
        {
            Init();
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Init()
    {
        string log = gameObject.name + " -> Init :";
        // Renames the object to the type name, so each instance ends up with the same name; Reset
        // also calls this when the component is added in the editor.
        gameObject.name = typeof(Screenshot).ToString();
        log += gameObject.name;
        Debug.Log(log);
    }

    [ContextMenu("GetScreenShot")]
    public void GetScreenShot()
    {
        StartCoroutine(StartGetScreenShot());
    }

    public IEnumerator StartGetScreenShot()
    {
        disableGameObjectPreState.Clear();
        for (int i = 0; i < disableGameObject.Count; i++)
        {
            if (disableGameObject[i] != null)
            {
                disableGameObjectPreState.Add(disableGameObject[i].activeSelf);
                if (disableGameObject[i].activeSelf)
                {
                    disableGameObject[i].SetActive(false);
                }
            }
            else
            {
                disableGameObjectPreState.Add(false);
            }
        }
        // The hidden objects stay inactive until the current frame has finished rendering, and
        // only then are they restored.
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < disableGameObject.Count; i++)
        {
            // Only objects whose state differs from the recorded one are touched, and this relies
            // on the list keeping the same length while the coroutine waits.
            if (disableGameObject[i] != null && disableGameObject[i].activeSelf != disableGameObjectPreState[i])
            {
                disableGameObject[i].SetActive(disableGameObjectPreState[i]);
            }
        }
    }
    //unity/winplayer/android/ios
    public static string FolderSeparatedStr()
    {
        // Returns "/" whenever the data path uses forward slashes, and a backslash otherwise.
        if (Application.dataPath.Contains("/"))
        {
            return "/";
        }
        return "\\";
    }
    public static string GetFileName()
    {
        System.DateTime now = System.DateTime.Now;
        string fileName = string.Empty;
        fileName += GetSceneName();
        // The scene name is followed directly by the timestamp with no separator, and the parts
        // are not zero-padded, so month 3 appears as "3" rather than "03".
        fileName += (now.Year + "-" + now.Month + "-" + now.Day + "-" + now.Hour + "-" + now.Minute + "-" + now.Second);
        return fileName;
    }

    public static string GetPreFileLocation()
    {
        // Falls back to Application.dataPath when no location has been saved yet.
        return PlayerPrefs.GetString("Location", Application.dataPath);
    }

    public static void SaveFileLocationHistroy(string targetLocation)
    {
        PlayerPrefs.SetString("Location", targetLocation);
    }

    public static string GetSceneName()
    {
        string sceneName = string.Empty;
        sceneName += Application.loadedLevelName;
        return sceneName;
    }
}
