/*
 * Plays the fire sound while any territory under this GameObject is burning, checking every frame
 * and stopping it when none is. Once the simulation signals that it should end, the sound stops
 * and the checks end for good. DalteVexSoundManager's flag absorbs the repeated start and stop
 * calls.
 */
using UnityEngine;
using Midabex.Audio;
using System;
using Midabex.Model;


public class FireSoundController : MonoBehaviour
{
    private TerritoryComponent[] territorios;
    private bool simulationRunning = true;

    private void Awake()
    {
        territorios = GetComponentsInChildren<TerritoryComponent>();
		GameMgr.Instance.GameModel.Simulation.SimulationShouldEnd += new System.EventHandler<SimulationEndEventArgs> (Simulation_SimulationShouldEnd);
    }

	void Simulation_SimulationShouldEnd (object sender, SimulationEndEventArgs e)
	{
		simulationRunning = false;
		DalteVexSoundManager.Instance.StopFireMusic();
	} 

    void Update()
    {
        if (!simulationRunning) return;

        foreach (var territory in territorios)
        {
            if (territory.Burning)
            {
                DalteVexSoundManager.Instance.StartFireMusic();
                return;
            }
        }

        DalteVexSoundManager.Instance.StopFireMusic();
    }
}
