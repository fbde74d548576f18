using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Darkens the screen with a full-screen black image and clears it again, on unscaled time; at the
/// dark point the named message goes to the target. The fader is made on the first call and
/// survives scene loads, so a scene can change at the dark point.
/// </summary>
public class FadeEffect : MonoBehaviour
{
    static FadeEffect instance;

    public Image image;
    public float fadeTime;
    public float holdLeft;
    public GameObject target;
    public string methodName;
    // 0 idle, 1 darkening, 2 holding dark, 3 clearing.
    public int phase;
    public float alpha;

    /// <summary>
    /// time is each half of the fade; holdSeconds keeps the screen dark between them.
    /// </summary>
    public static void DoFade(float time, GameObject target, string methodName, int holdSeconds = 0)
    {
        if (instance == null)
        {
            GameObject fader = new GameObject("FadeEffect");
            DontDestroyOnLoad(fader);
            fader.AddComponent<Canvas>().sortingOrder = 1000;
            instance = fader.AddComponent<FadeEffect>();
            GameObject screen = new GameObject("Screen");
            screen.transform.SetParent(fader.transform);
            instance.image = screen.AddComponent<Image>();
            instance.image.rectTransform.anchorMin = Vector2.zero;
            instance.image.rectTransform.anchorMax = Vector2.one;
            instance.image.rectTransform.sizeDelta = Vector2.zero;
        }
        instance.fadeTime = time;
        instance.holdLeft = holdSeconds;
        instance.target = target;
        instance.methodName = methodName;
        instance.phase = 1;
        instance.Apply();
    }

    void Update()
    {
        if (phase == 1)
        {
            alpha = Mathf.MoveTowards(alpha, 1, Time.unscaledDeltaTime / fadeTime);
            if (alpha == 1)
            {
                phase = 2;
                if (target != null && !string.IsNullOrEmpty(methodName))
                {
                    target.SendMessage(methodName);
                }
            }
        }
        else if (phase == 2)
        {
            holdLeft -= Time.unscaledDeltaTime;
            if (holdLeft <= 0)
            {
                phase = 3;
            }
        }
        else if (phase == 3)
        {
            alpha = Mathf.MoveTowards(alpha, 0, Time.unscaledDeltaTime / fadeTime);
            if (alpha == 0)
            {
                phase = 0;
            }
        }
        Apply();
    }

    void Apply()
    {
        image.color = new Color(0, 0, 0, alpha);
        // The image blocks clicks only while a fade runs.
        image.enabled = phase != 0;
    }
}
