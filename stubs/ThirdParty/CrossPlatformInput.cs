// Stand-in for the Standard Assets cross-platform input (UnityStandardAssets.CrossPlatformInput): axes and
// buttons that the host sets; a button's down edge lasts one frame.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { float v; return ThirdPartyRunner.Get().axes.TryGetValue(name, out v) ? v : 0f; }
        public static bool GetButton(string name) { return ThirdPartyRunner.Get().buttons.Contains(name); }
        public static bool GetButtonDown(string name) { return ThirdPartyRunner.Get().buttonsDown.Contains(name); }

        public static void SetAxis(string name, float value) { ThirdPartyRunner.Get().axes[name] = value; }
        public static void SetButtonDown(string name) { ThirdPartyRunner.Get().buttons.Add(name); ThirdPartyRunner.Get().buttonsDown.Add(name); }
        public static void SetButtonUp(string name) { ThirdPartyRunner.Get().buttons.Remove(name); }
    }
}
