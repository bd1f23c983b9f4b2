/*
 * When the animator leaves this sub-state machine, destroys the first child of GameMgr.Instance's
 * transform; OnStateExit does nothing.
 */
using UnityEngine;

public class SplashScreenSubmachine : StateMachineBehaviour {
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        Destroy(GameMgr.Instance.transform.GetChild(0).gameObject);
    }
}
