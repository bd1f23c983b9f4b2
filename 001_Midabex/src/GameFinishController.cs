using System;
using System.Linq;
using Midabex.Model;
using UnityEngine;

/// <summary>
/// Termina la misión la primera vez que la simulación pide acabar (la petición se repite cada frame):
/// gana si se acabó el tiempo con las condiciones de éxito cumplidas, calcula la puntuación,
/// para el modelo y muestra la pantalla final con el resultado.
/// </summary>
public class GameFinishController : MonoBehaviour
{
    public static GameFinishController Instance { get; private set; }

    public CanvasFinalController CanvasFinalController;

    public bool GameFinished { get; private set; }

    public FinPartidaDescription FinPartidaDescription { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        GameMgr.Instance.GameModel.Simulation.SimulationShouldEnd += OnSimulationShouldEnd;
    }

    private void OnSimulationShouldEnd(object sender, SimulationEndEventArgs e)
    {
        if (GameFinished)
        {
            return;
        }
        GameFinished = true;

        SimulationModel simulation = (SimulationModel) sender;
        bool exito = e.Cause == SimulationEndEventArgs.EndCause.Time && simulation.CheckSuccessConditions();
        simulation.RecalculateScore(e.Cause, exito);
        var score = simulation.GetScore();

        // Sin explicación del fin, se listan las condiciones de éxito (sólo las no cumplidas si se ha perdido)
        FinPartidaDescription = new FinPartidaDescription
        {
            Exito = exito,
            Explicacion = !string.IsNullOrEmpty(e.Explanation) ? e.Explanation : string.Join("\n", simulation.SuccessConditions
                .Where(condition => exito || !condition.Check())
                .Select(condition => condition.ToString(true)).ToArray()),
            Estrellas = score.Estrellas,
            Puntos = score.Puntos,
            FinishTime = DateTime.Now
        };

        GameMgr.Instance.EndSimulation();
        GUIManager.Instance.SetCurrentGUI(CanvasFinalController.gameObject);
        CanvasFinalController.SetState(FinPartidaDescription);
    }
}
