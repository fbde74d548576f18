/*
 * Declares two StateMachineBehaviour subclasses: Usedddd, which has a public string field, and
 * asdasd.
 */
using UnityEngine;

public class Usedddd : StateMachineBehaviour
{
    public string DDDD;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
public class asdasd : StateMachineBehaviour
{
}
