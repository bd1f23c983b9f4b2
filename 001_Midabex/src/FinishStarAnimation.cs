/*
 * When the animator leaves this state machine, tells the EstrellaController on the animator's
 * GameObject that its animation has finished, or logs a warning through GameMgr if none is found.
 */
using UnityEngine;

[RequireComponent(typeof(PanelEstrellasController))]
public class FinishStarAnimation : StateMachineBehaviour
{
    // OnStateMachineExit is called when the state machine finishes evaluating this state
    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        EstrellaController estrellaController = animator.GetComponent<EstrellaController>();
        if (estrellaController != null)
        {
            estrellaController.OnAnimationFinished();
        }
        else
        {
            GameMgr.Warning ("No puedo encontrar el EstrellaCotroller para reanudar la animación");
        }
    }
}
