/*
 * Turns simulation happenings into game objects. On each HappeningHappened it builds the
 * RetoExecution that matches a challenge's goal type and links it to the simulation's finish
 * handler. It then spawns a RetoPrefab tile under PanelRetos and opens the info canvas on it.
 * Business happenings instead become dispatches and end at once. The inspector references are
 * checked in Awake, while the subscription to the simulation is made in Start.
 */
using Assets.Scripts.Game.Despachos;
using Midabex.Audio;
using Midabex.Happenings;
using Midabex.Model;
using Midabex.Util;
using UnityEngine;

/// <summary>
///     Esta clase es la encargada de instanciar los objetos RetoExecution y añadirles un componente
///     RetoExecutionComponent en el que también se almacena.
///     Cada componente estará sincronizado con el reto que tiene asignado (barra de tiempo y barra de progreso).
///     Sus funciones son:
///     - Instanciar los componentes UI
///     - Asignar los RetoExecution a los componentes UI
/// </summary>
public class RetosMgr : MonoBehaviour
{
    [Tooltip("Panel al que se van a añadir los GO de los retos como hijos")]
    public Transform PanelRetos;

    [Tooltip("Prefab que se instancia con cada reto")] 
    public GameObject RetoPrefab;
    
    [Tooltip("Canvas donde se muestra la información del reto al seleccionarlo")] 
    public CanvasInfoRetoController CanvasInfoRetoController;
    
    [Tooltip("Canvas donde se muestra la información de final del reto")] 
    public CanvasFinalRetoController CanvasFinalRetoController;
    
    private TimeManagement _timeManagement;

    private void Awake()
    {
        if (!PanelRetos)
        {
            GameObjectChecker.DestroyComponent(this, "No has asignado el PanelRetos en " + name + ".");
        }
        if (!RetoPrefab)
        {
            GameObjectChecker.DestroyComponent(this, "No has asignado el RetoPrefab en " + name + ".");
        }
        if (!CanvasInfoRetoController)
        {
            GameObjectChecker.DestroyComponent(this, "No has asignado el CanvasInfoRetoController en " + name + ".");
        }
        if (!CanvasFinalRetoController)
        {
            GameObjectChecker.DestroyComponent(this, "No has asignado el CanvasFinalRetoController en " + name + ".");
        }
    }

    void Start()
    {
        SimulationModel simulation = GameMgr.Instance.GameModel.Simulation;
        _timeManagement = simulation.TimeManagement;
        simulation.HappeningHappened += SimulationOnHappeningHappened;
    }

    private void SimulationOnHappeningHappened(object sender, GameHappeningExecutor.HappeningEventArgs args)
    {
        SimulationModel simulation = GameMgr.Instance.GameModel.Simulation;
        // The executor that raised the event is needed both by the challenge constructors and to
        // end business happenings.
        GameHappeningExecutor executor = (GameHappeningExecutor) sender;

        GameHappeningDescription happening = args.Happening;
        
        switch (happening.HappeningType)
        {
            case GameHappeningType.Challenge:
                RetoExecution retoExecution = null;
                // The goal type picks the execution class; each one receives the same happening,
                // time source and executor.
                switch (happening.Objetivo.Objetivo)
                {
                    case GameChallengueGoal.GoalType.ConseguirFieles:
                        retoExecution = new RetoFidelizacionExecution(happening, _timeManagement, executor);
                        break;
                    case GameChallengueGoal.GoalType.PagarPuntosPoder:
                        retoExecution = new RetoPuntosPoderExecution(happening, _timeManagement, executor);
                        break;
                    case GameChallengueGoal.GoalType.LlenarHucha:
                        retoExecution = new RetoLlenarHuchaExecution(happening, _timeManagement, executor);
                        break;
                }
                // The simulation hears every challenge's finish, in addition to the tile, which
                // subscribes through its RetoExecution setter below.
                retoExecution.RetoFinishCondition += simulation.OnRetoFinished;
                GameObject retoGO = Instantiate(RetoPrefab);
                var uiRetoController = retoGO.GetComponent<RetoExecutionComponent>();
                // The canvases must be set before the tile's Start runs, because Start checks
                // them. Instantiate has already run Awake on an active prefab, and Awake checks
                // only the images.
                uiRetoController.CanvasInfoRetoController = CanvasInfoRetoController;
                uiRetoController.CanvasFinalRetoController = CanvasFinalRetoController;
                uiRetoController.RetoExecution = retoExecution;
                // War challenges are also registered as battles in the war of their launch
                // territory.
                if (happening.IsWar)
                {
                    SimulationModel.TerritoryNames territory = happening.LaunchedIn;
                    simulation.AddBattleToWar(territory, uiRetoController);
                }
                // SetParent keeps world scale by default, which can change the local scale, so the
                // local scale is reset to one afterwards.
                retoGO.transform.SetParent(PanelRetos);
                retoGO.transform.localScale = Vector3.one;
                // A new challenge opens its info canvas immediately and plays the challenge sound.
                CanvasInfoRetoController.SetReto(retoExecution);
                GUIManager.Instance.SetCurrentGUI(CanvasInfoRetoController.gameObject);
                DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ChallengeOn);
                break;
            case GameHappeningType.Business:
                // Dispatches are stamped with the current simulation date and added to the
                // simulation's list. The happening is then reported as ended with success, so
                // business happenings never stay running.
                DespachoExecution despacho = new DespachoExecution(happening.HappeningName, happening.Description,
                    simulation.TimeManagement.GetCurrentDate(), happening.EsMensaje, happening.EsMensaje);
                simulation.Despachos.Add(despacho);
                executor.GameHappeningEnded(happening, true);
                break;
        }
    }

    void Update()
    {
    }
}
