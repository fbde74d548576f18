// Stand-in support for the third-party assets: one hidden DontDestroyOnLoad object that ticks tweens and holds
// the stand-ins' state, so a new world (Host.Reset destroys it) starts them afresh.
using System.Collections.Generic;
using UnityEngine;

internal class ThirdPartyRunner : MonoBehaviour
{
    static ThirdPartyRunner current;
    internal readonly List<DG.Tweening.Tween> tweens = new List<DG.Tweening.Tween>();
    internal readonly List<string> sounds = new List<string>();
    internal readonly PlaylistController playlist = new PlaylistController();
    internal readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    internal readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
    internal readonly NotificationCenter notifications = new NotificationCenter();
    internal readonly AdsHandler ads = new AdsHandler();
    internal bool billingPaid;

    internal static ThirdPartyRunner Get()
    {
        if (current == null)
        {
            GameObject go = new GameObject("[ThirdParty]");
            DontDestroyOnLoad(go);
            current = go.AddComponent<ThirdPartyRunner>();
        }
        return current;
    }

    void Update()
    {
        foreach (DG.Tweening.Tween t in tweens.ToArray())
            if (!t.active || !t.Tick(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)) { t.active = false; tweens.Remove(t); }
    }

    // Button down edges last one frame.
    void LateUpdate() { buttonsDown.Clear(); }
}
