using UnityEngine;

/// <summary>
/// Leaves the current scene for another through a screen fade, keeping the scene it left in
/// lastSceneName.
/// </summary>
public class ChangeScene : MonoBehaviour
{
    public static string lastSceneName = string.Empty;

    public string sceneName;

    /// <summary>
    /// Half the time darkens the screen, the scene changes at the dark point, the other half
    /// clears it in the new scene.
    /// </summary>
    public static void StartChange(string scene, float time = 2f)
    {
        GameObject change = new GameObject("ChangeScene");
        change.AddComponent<ChangeScene>().sceneName = scene;
        FadeEffect.DoFade(time / 2, change, "Change");
    }

    void Change()
    {
        lastSceneName = Application.loadedLevelName;
        Application.LoadLevel(sceneName);
        Destroy(gameObject);
    }
}
