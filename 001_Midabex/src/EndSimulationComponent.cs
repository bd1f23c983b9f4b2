/*
 * Ends the running simulation with the inspector-set cause and condition text, for calling from a
 * UnityEvent.
 */
using UnityEngine;
using Midabex.Model;

public class EndSimulationComponent : MonoBehaviour
{
    public SimulationEndEventArgs.EndCause Cause;
    public string Condition;
    
    public void EndSimulation()
    {
        GameMgr.Instance.GameModel.Simulation.EndSimulation(Cause, Condition);
    }
}
