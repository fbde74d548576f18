/*
 * Holds lists of IK goal and IK hint settings and applies them to the Animator on every IK pass,
 * goals before hints. An entry that is inactive or has no target has its weights set to zero,
 * which returns that limb to its animated pose. The weight setters only change the stored entries,
 * so their effect appears at the next IK pass. At Start the MeshRenderers on the goal targets are
 * switched off.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class IKConfigure
{
    public bool ikActive = false;
    public AvatarIKGoal targetIk = AvatarIKGoal.LeftHand;
    public Transform targetTransform = null;
    /// <summary>
    /// Used as both the position and the rotation weight of the goal; Animator IK weights are meant
    /// to lie between 0 and 1.
    /// </summary>
    public float weight = 1.0f;
}


[System.Serializable]
public class IKHintConfigure
{
    public bool ikActive = false;
    public AvatarIKHint targetIkHint = AvatarIKHint.LeftElbow;
    public Transform targetTransform = null;
    /// <summary>
    /// Hints have only a position weight; no hint rotation is applied.
    /// </summary>
    public float weight = 1.0f;
}

[RequireComponent(typeof(Animator))]
public class AnimatorIKControl : MonoBehaviour
{

    /// <summary>
    /// Nothing in this class assigns this field, so it must be set in the inspector; while it is
    /// null the whole IK pass is skipped.
    /// </summary>
    public Animator animator;
    public List<IKConfigure> iKConfigures = new List<IKConfigure>();
    public List<IKHintConfigure> iKHintConfigures = new List<IKHintConfigure>();

    void Start()
    {
        DisableRender();
    }

    [ContextMenu("DisableRender")]
    public void DisableRender()
    {
        ToggleTargetTransformRender(false);
    }

    [ContextMenu("EnableRender")]
    public void EnableRender()
    {
        ToggleTargetTransformRender(true);
    }

    /// <summary>
    /// Entries without a targetTransform or without a MeshRenderer are skipped.
    /// Hint targets are never hidden or shown.
    /// </summary>
    void ToggleTargetTransformRender(bool visible)
    {
        for (int i = 0; i < iKConfigures.Count; i++)
        {
            if (iKConfigures[i].targetTransform == null) continue;
            MeshRenderer targetRender = iKConfigures[i].targetTransform.GetComponent<MeshRenderer>();
            if (targetRender != null)
            {
                targetRender.enabled = visible;
            }
        }
    }

    /// <summary>
    /// Unity calls this during the IK pass of an animator layer that has IK Pass enabled.
    /// </summary>
    void OnAnimatorIK()
    {
        if (animator != null)
        {
            for (int i = 0; i < iKConfigures.Count; i++)
            {
                OnAnimatorIK(iKConfigures[i]);
            }
            for (int i = 0; i < iKHintConfigures.Count; i++)
            {
                OnAnimatorIKHint(iKHintConfigures[i]);
            }
        }
    }

    public void OnAnimatorIK(IKConfigure configure)
    {
        if (configure.ikActive && configure.targetTransform != null)
        {
            animator.SetIKPositionWeight(configure.targetIk, configure.weight);
            animator.SetIKRotationWeight(configure.targetIk, configure.weight);
            animator.SetIKPosition(configure.targetIk, configure.targetTransform.position);
            animator.SetIKRotation(configure.targetIk, configure.targetTransform.rotation);
        }
        else
        {
            // Zero weights hand the limb back to the animation when the entry is off or its target
            // is missing.
            animator.SetIKPositionWeight(configure.targetIk, 0f);
            animator.SetIKRotationWeight(configure.targetIk, 0f);
        }
    }

    public void OnAnimatorIKHint(IKHintConfigure hintConfigure)
    {
        if (hintConfigure.ikActive && hintConfigure.targetTransform != null)
        {
            animator.SetIKHintPosition(hintConfigure.targetIkHint, hintConfigure.targetTransform.position);
            animator.SetIKHintPositionWeight(hintConfigure.targetIkHint, hintConfigure.weight);
        }
        else
        {
            animator.SetIKHintPositionWeight(hintConfigure.targetIkHint, 0f);
        }
    }

    /// <summary>
    /// Overwrites the weight of every goal entry, active or not.
    /// </summary>
    public void SetIkControlWeight(float targetWeight)
    {
        for (int i = 0; i < iKConfigures.Count; i++)
        {
            iKConfigures[i].weight = targetWeight;
        }
    }

    public void SetTargetIkControlWeight(AvatarIKGoal targetIk, float targetWeight)
    {
        for (int i = 0; i < iKConfigures.Count; i++)
        {
            // Every entry with a matching goal is changed, so duplicate entries for one goal all
            // receive the new weight.
            if (iKConfigures[i].targetIk == targetIk)
            {
                iKConfigures[i].weight = targetWeight;
            }
        }
    }

    public void SetIkHintControlWeight(float targetWeight)
    {
        for (int i = 0; i < iKHintConfigures.Count; i++)
        {
            iKHintConfigures[i].weight = targetWeight;
        }
    }

    /// <summary>
    /// Matches all hint entries that share the given hint, in the same way as the goal version.
    /// </summary>
    public void SetTargetIkHintControlWeight(AvatarIKHint targetIkHint, float targetWeight)
    {
        for (int i = 0; i < iKHintConfigures.Count; i++)
        {
            if (iKHintConfigures[i].targetIkHint == targetIkHint)
            {
                iKHintConfigures[i].weight = targetWeight;
            }
        }
    }
}
