// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loading, as Application.LoadLevel.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
