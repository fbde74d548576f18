using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A named UI animation between a hidden and a shown state (local position and scale), run on
/// unscaled time so it plays while the game is paused. The static calls act on every tween of the
/// name; tweens register in Awake, so ones that were hidden by deactivation are still found.
/// </summary>
public class UITween : MonoBehaviour
{
    static List<UITween> tweens = new List<UITween>();

    public string tweenName;
    public float duration = 0.3f;
    // The hidden state: an offset from the shown local position, and a local scale.
    public Vector3 hideOffset;
    public Vector3 hideScale = Vector3.zero;
    public bool isTweening;

    // The shown state is the pose the object has when first used; 0 is hidden, 1 shown.
    bool inited;
    Vector3 showPosition;
    Vector3 showScale;
    float progress;
    float targetProgress;

    void Awake()
    {
        tweens.Add(this);
    }

    void OnDestroy()
    {
        tweens.Remove(this);
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        if (inited)
        {
            return;
        }
        inited = true;
        showPosition = transform.localPosition;
        showScale = transform.localScale;
        SetState(0);
    }

    /// <summary>
    /// Plays from the hidden state to the shown one, so a repeated call replays the effect.
    /// </summary>
    public void Show()
    {
        Init();
        SetState(0);
        targetProgress = 1;
        isTweening = true;
    }

    /// <summary>
    /// Plays from wherever it is to the hidden state.
    /// </summary>
    public void Hide()
    {
        Init();
        targetProgress = 0;
        isTweening = progress != 0;
    }

    void SetState(float state)
    {
        progress = state;
        targetProgress = state;
        isTweening = false;
        Apply();
    }

    void Apply()
    {
        transform.localPosition = showPosition + hideOffset * (1 - progress);
        transform.localScale = Vector3.Lerp(hideScale, showScale, progress);
    }

    void Update()
    {
        if (isTweening)
        {
            progress = Mathf.MoveTowards(progress, targetProgress, Time.unscaledDeltaTime / duration);
            Apply();
            isTweening = progress != targetProgress;
        }
    }

    static List<UITween> Named(string name)
    {
        tweens.RemoveAll(t => t == null);
        return tweens.FindAll(t => t.tweenName == name);
    }

    public static void ShowTween(string name)
    {
        foreach (UITween t in Named(name))
        {
            t.Show();
        }
    }

    public static void HideTween(string name)
    {
        foreach (UITween t in Named(name))
        {
            t.Hide();
        }
    }

    /// <summary>
    /// Puts the tweens at once at their shown state.
    /// </summary>
    public static void SetTweenShow(string name)
    {
        foreach (UITween t in Named(name))
        {
            t.Init();
            t.SetState(1);
        }
    }

    /// <summary>
    /// The shown state is the tween's target, so this is SetTweenShow.
    /// </summary>
    public static void SetTweenTarget(string name)
    {
        SetTweenShow(name);
    }

    public static void SetTweenHide(string name)
    {
        foreach (UITween t in Named(name))
        {
            t.Init();
            t.SetState(0);
        }
    }

    public static bool GetIsTweening(string name)
    {
        return Named(name).Exists(t => t.isTweening);
    }
}
