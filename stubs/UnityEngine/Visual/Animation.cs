// Stand-in for the Unity engine (UnityEngine): Animator keeping its parameters and IK targets; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { RightFoot = 1, LeftHand = 2 }
    public enum AvatarIKHint { LeftElbow = 2 }

    public struct AnimatorStateInfo
    {
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        /// <summary>
        /// An unset name silently gives default; Unity warns when the controller lacks the
        /// parameter.
        /// </summary>
        T Get<T>(string key) { object v; return values.TryGetValue(key, out v) ? (T)v : default(T); }
        void Put(string key, object v) { values = new Dictionary<string, object>(values); values[key] = v; }

        public void SetBool(string name, bool value) { Put("b" + name, value); }
        public bool GetBool(string name) { return Get<bool>("b" + name); }
        /// <summary>
        /// Kept as a bool under the same key, so it stays true until SetBool clears it; Unity
        /// resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { Put("b" + name, true); }
        public void SetFloat(string name, float value) { Put("f" + name, value); }
        public float GetFloat(string name) { return Get<float>("f" + name); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTime);
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { Put("ip" + goal, goalPosition); }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { return Get<Vector3>("ip" + goal); }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { Put("ir" + goal, goalRotation); }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { Put("ipw" + goal, value); }
        public float GetIKPositionWeight(AvatarIKGoal goal) { return Get<float>("ipw" + goal); }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { Put("irw" + goal, value); }
        public float GetIKRotationWeight(AvatarIKGoal goal) { return Get<float>("irw" + goal); }
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) { Put("hp" + hint, hintPosition); }
        public Vector3 GetIKHintPosition(AvatarIKHint hint) { return Get<Vector3>("hp" + hint); }
        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) { Put("hpw" + hint, value); }
        public float GetIKHintPositionWeight(AvatarIKHint hint) { return Get<float>("hpw" + hint); }
    }

    // Unity calls this when its state machine enters a state the behaviour sits on.
    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
