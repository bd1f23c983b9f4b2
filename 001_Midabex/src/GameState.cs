using UnityEngine;

public class GameState : StateMachineBehaviour
{

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		GameMgr.Instance.LoadScene (GameMgr.SCENE_GAME);
    }
}
