// Stand-in for the Mesh Animator asset: named clips with lengths played at a speed; a clip loops, and
// OnAnimationFinished(name) is raised each time it reaches its end as frames step.
using System;
using UnityEngine;

public class MeshAnimation
{
    public string name;
    public float length = 1f;
}

public class MeshAnimator : MonoBehaviour
{
    public MeshAnimation[] animations = new MeshAnimation[0];
    public MeshAnimation currentAnimation;
    public float speed = 1f;
    public event Action<string> OnAnimationFinished;
    float time;

    // Names match without regard to case; an unknown name is ignored.
    public void Play(string animationName)
    {
        foreach (MeshAnimation a in animations)
            if (a != null && string.Equals(a.name, animationName, StringComparison.OrdinalIgnoreCase)) { currentAnimation = a; time = 0f; return; }
    }

    public void Play(int index) { currentAnimation = animations[index]; time = 0f; }

    // Switches at once; there is no blend.
    public void Crossfade(string animationName, float fadeTime = 0f) { Play(animationName); }

    void Update()
    {
        if (currentAnimation == null || currentAnimation.length <= 0f) return;
        time += Time.deltaTime * speed;
        if (time < currentAnimation.length) return;
        time -= currentAnimation.length;
        if (OnAnimationFinished != null) OnAnimationFinished(currentAnimation.name);
    }
}
