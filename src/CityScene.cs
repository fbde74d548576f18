/*
 * Loads the CityBuildings scene additively at most once per run, using a static flag, and can keep
 * its own object alive across scene loads.
 */
using UnityEngine;

public class CityScene : MonoBehaviour
{
    public bool dontDestoy = false;

    public static bool hasLoadCity = false;

    void Start()
    {
        if (dontDestoy)
        {
            DontDestroyOnLoad(gameObject);         
        }

        CheckCityScene();
    }

    public static void CheckCityScene()
    {
        if (!hasLoadCity)
        {
            Application.LoadLevelAdditive("CityBuildings");
            // The static flag outlives scene loads, so later CityScene instances do not load the
            // scene again.
            hasLoadCity = true;
        }
    }
}
