/*
 * Shows the power points the simulation has available as plain text on this object's Text,
 * refreshing it whenever the object is enabled and again every frame.
 */
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Este controlador tiene como misión mostrar los puntosde poder disponibles del personaje.
/// OJO: Estos puntos de poder son de carlos, no hay que confundir con los puntos de epocas.
/// </summary>
public class PuntosDePoderController : MonoBehaviour
{
    private Text _text;

    void Awake()
    {
        _text = GameObjectChecker.CheckComponent<Text>(this, GameObjectChecker.FailAction.DestroyComponent);
    }

    void OnEnable()
    {
        // The chain of null checks lets the object be enabled before the game model or simulation
        // exists without throwing.
        if (GameMgr.Instance != null
            && GameMgr.Instance.GameModel != null
            && GameMgr.Instance.GameModel.Simulation != null)
        {
            _text.text = GameMgr.Instance.GameModel.Simulation.PuntosDePoderDisponibles.ToString();
        }
    }

    void Update()
    {
        if (GameMgr.Instance == null || GameMgr.Instance.GameModel == null || GameMgr.Instance.GameModel.Simulation == null)
            return;
        _text.text = GameMgr.Instance.GameModel.Simulation.PuntosDePoderDisponibles.ToString();
    }
}
