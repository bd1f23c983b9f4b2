/*
 * Creates pins on the map when the simulation's pin manager launches one, and turns a picked pin
 * into power points. Each new pin takes its territory's reserved points and is placed at that
 * territory's map position. It reports a pick or a miss through events, and both paths remove the
 * pin and tell the manager to deactivate it. A pick also plays a floating number and credits the
 * points once that animation ends. _pendingPoints holds the points whose animation is still
 * running, so an aborted animation can credit them all at once.
 */
using System.Collections;
using Midabex.Audio;
using Midabex.Model;
using Midabex.Util;
using UnityEngine;


public class ChinchetaController : MonoBehaviour
{
    private ChinchetaManager _chinchetaManager;

    public GameObject ChinchetaPrefab;
    [Tooltip("Game Object que será el padre de todas las chinchetas")]
    public GameObject CapaChincheta;

    private GameObject _mapaGo;
    /// <summary>
    /// Goes up in ChinchetaCoroutine before the number animation starts and comes back down after
    /// it ends.
    /// </summary>
    private int _pendingPoints;

	private void Awake () 
    {
		if (!CapaChincheta)
		{
		    GameObjectChecker.DestroyComponent(this, "No has definido la capa para pintar las chinchetas en " + name + ". ");
		}

        // The map is found by the GameObject name "Mapa"; its children, named after territories,
        // give the pin positions.
        _mapaGo = GameObject.Find("Mapa");
        if (_mapaGo == null)
        {
            Debug.LogError("Imposible encontrar el mapa desde " + name + ". Destruyo el componente ChinchetaController");
            Destroy(this);
        }
	}

    private void Start()
    {
        _chinchetaManager = GameMgr.Instance.GameModel.Simulation.ChinchetaManager;
        _chinchetaManager.ChinchetaLaunched += ChinchetaManagerOnChinchetaLaunched;
        EffectPuntosPoderController.Instance.AnimationAborted += InstanceOnAnimationAborted;
    }

    private void ChinchetaManagerOnChinchetaLaunched(ChinchetaInfo chinchetaInfo)
    {
        CrearChincheta(chinchetaInfo);
        DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.TackOn);
    }

    public void CrearChincheta(ChinchetaInfo info)
    {
        var chincheta = Instantiate(ChinchetaPrefab);
        var chinchetaComponent = chincheta.GetComponent<ChinchetaComponent>();
        if (chinchetaComponent == null)
        {
            Debug.LogError("Falta el ChinchetaComponent en la chincheta creada. Destruyéndola");
            Destroy(chincheta);
            return;
        }
        // El numero de puntos de poder es el picadito chinchetero
        var puntosDePoder = (int)info.Territory.PuntosDePoderReservados;


        chincheta.transform.SetParent(CapaChincheta.transform);
        // SetParent keeps the world transform by default, which can change the local scale under
        // the new parent, so the scale is reset to the prefab's own size.
        chincheta.transform.localScale = Vector3.one;
        // The map needs a RectTransform child named exactly like the territory's Name, and the pin
        // copies that child's anchored position.
        var refRt = _mapaGo.transform.FindChild(info.Territory.Name.ToString()) as RectTransform;
        var rt = chincheta.transform as RectTransform;
        rt.anchoredPosition = refRt.anchoredPosition;

        chinchetaComponent.Territory = info.Territory;
        chinchetaComponent.Puntos = puntosDePoder;
        chinchetaComponent.Controller = this;
        chinchetaComponent.ChinchetaImage.sprite = info.Sprite;
        // Gives each pin its own animation speed, from 0.8 to 1.2 times normal.
        chinchetaComponent.SetAnimatorSpeed(UnityEngine.Random.Range(0.8f, 1.2f));
        chinchetaComponent.ChinchetaPicked += ChinchetaComponentOnChinchetaPicked;
        chinchetaComponent.ChinchetaMissed += ChinchetaComponentOnChinchetaMissed;

        // Moves the pin's points out of the territory's reserve; if the reserve is fractional,
        // e.g. 3.7, the cast gave 3 and 0.7 stays reserved.
        info.Territory.PuntosDePoderReservados -= puntosDePoder;
    }
    
    private void ChinchetaComponentOnChinchetaMissed(object sender, System.EventArgs eventArgs)
    {
        var chincheta = sender as ChinchetaComponent;
        if (chincheta == null) return;
        chincheta.ChinchetaPicked -= ChinchetaComponentOnChinchetaPicked;
        chincheta.ChinchetaMissed -= ChinchetaComponentOnChinchetaMissed;
        // A missed pin is removed without crediting any points.
        Destroy(chincheta.gameObject);
        DesactivarChincheta(chincheta.Territory);
        DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.TackOff);
    }

    private void ChinchetaComponentOnChinchetaPicked(object sender, System.EventArgs eventArgs)
    {
        var chincheta = sender as ChinchetaComponent;
        if (chincheta == null) return;
        chincheta.ChinchetaPicked -= ChinchetaComponentOnChinchetaPicked;
        chincheta.ChinchetaMissed -= ChinchetaComponentOnChinchetaMissed;
        // Destroy is deferred to the end of the frame, so Territory and the transform can still be
        // read below and by the coroutine's first step.
        Destroy(chincheta.gameObject);
        DesactivarChincheta(chincheta.Territory);
        DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.TackTap);
        // The coroutine runs on this controller, not on the pin, so it outlives the destroyed pin.
        StartCoroutine(ChinchetaCoroutine(chincheta));
    }

    private IEnumerator ChinchetaCoroutine(ChinchetaComponent chincheta)
    {
        _pendingPoints += chincheta.Puntos;
        yield return StartCoroutine(EffectPuntosPoderController.Instance.LaunchNumberCoroutine(chincheta.transform as RectTransform, "+" + chincheta.Puntos, this));
        _pendingPoints -= chincheta.Puntos;
        // Points reach the simulation only after the floating number finishes.
        GameMgr.Instance.GameModel.Simulation.PuntosDePoderDisponibles += chincheta.Puntos;
    }

    public void DesactivarChincheta(Territory territory)
    {
        _chinchetaManager.DesactivarChincheta(territory);
    }

    private void InstanceOnAnimationAborted(object sender, System.EventArgs eventArgs)
    {
        // Example: pins worth 3 and 5 are picked and both animations are running, so
        // _pendingPoints is 8; an abort credits 8 at once and resets it to 0.
        if (_pendingPoints > 0)
        {
            GameMgr.Instance.GameModel.Simulation.PuntosDePoderDisponibles += _pendingPoints;
            _pendingPoints = 0;
        }
    }
}
