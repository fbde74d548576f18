using UnityEngine;

/// <summary>
/// Goes to the loading scene, keeping the scene it left as ChangeScene does; the Loading component
/// in that scene is a LoadTargetScene whose target is loadName.
/// </summary>
public class Loading : LoadTargetScene
{
    public static string loadName = string.Empty;

    public static void LoadScene(string target, string loadingScene)
    {
        loadName = target;
        ChangeScene.lastSceneName = Application.loadedLevelName;
        Application.LoadLevel(loadingScene);
    }

    void Awake()
    {
        // LoadTargetScene.Start loads it.
        targetLevelName = loadName;
    }
}
