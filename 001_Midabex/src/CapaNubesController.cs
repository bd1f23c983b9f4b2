/*
 * Spawns drifting clouds, or stains while a war is active, as children of this RectTransform, and
 * destroys each one when its animation ends. Each frame, Update rolls a chance that grows with
 * simulation time and then calls whichever create function is current. The war events swap that
 * function between CreateNube and CreateMancha. Each spawned element's AnimationFinished goes to
 * the handler that destroys it and frees one of the MaxElements slots.
 */
using Midabex.Model;
using Midabex.Util;

using UnityEngine;
using UnityEngine.UI;

using Error = Midabex.Util.GameObjectChecker.FailAction;


public class CapaNubesController : MonoBehaviour {
    private const int IMAGE_SIZE = 512;


    // prefabs
    [Header("Prefabs")]
    public GameObject PrefabNube;
    public GameObject PrefabMancha;

    private RectTransform _transform;
    /// <summary>
    /// Counts live spawned elements. It is raised only after an element is subscribed to the finish
    /// handler, which lowers it again.
    /// </summary>
    private int _activeAnimations = 0;
    /// <summary>
    /// This is the chance, compared with Random.value each frame, that Update spawns an element. It
    /// ramps up until a spawn resets it to zero.
    /// </summary>
    private float _currentProbability = 0;

    public int MaxElements = 4;
    public float Probability = 0.0005f;

    // timeManagement
    private TimeManagement _time;

    delegate void CreateElementFunction();

    /// <summary>
    /// This is the routine Update calls to spawn. It starts as CreateNube and the war handlers swap
    /// it, so elements already on screen keep their kind.
    /// </summary>
    private CreateElementFunction _createElementFunction;

    [Header("Duración de las nubes")]
    public int MinNubeDuration = 15;
    public int MaxNubeDuration = 25;

    [Header("Animación de las nubes")]
    public float Separacion = 0.25f;
    public float MinNubeAlpha = 0.8f;
    public float MaxNubeAlpha = 1.0f;

    [Header("Duración de las manchas")]
    public float MinManchaDuration = 1f;
    public float MaxManchaDuration = 5f;

    private void Awake() {
        _transform = (RectTransform) transform;
    }

    private void Start() {
        // cogemos el timeManagement
        SimulationModel simulation = GameMgr.Instance.GameModel.Simulation;
        _time = simulation.TimeManagement;

        _activeAnimations = 0;
        _currentProbability = 0f;

        _createElementFunction = CreateNube;

        // nos registramos al inicio de la guerra
        simulation.WarStarted += SimulationOnWarStarted;
        simulation.WarEnded += SimulationOnWarEnded;
    }

    private void SimulationOnWarEnded(object sender, WarEventArgs warEventArgs) {
        WarManager warManager = (WarManager) sender;

        // The sender is cast to WarManager. Stains keep spawning until it reports no active war.
        if (warManager.GetActiveWars() == 0) {
            _createElementFunction = CreateNube;
        }
    }

    private void SimulationOnWarStarted(object sender, WarEventArgs warEventArgs) {
        WarManager warManager = (WarManager) sender;

        if (warManager.GetActiveWars() > 0) {
            _createElementFunction = CreateMancha;
        }
    }

    // ejecutamos 
    private void Update() {
        // With the default of 4, nothing spawns and the chance stops ramping while four elements
        // are alive.
        if (_activeAnimations >= MaxElements) return;

        float value = Random.value;
        if (value > _currentProbability) { // no me ha tocado vía aleatorio => subimos la probabilidad
            // Random.value lies in 0..1, so a zero chance almost never spawns. For example, if
            // Delta were 1 each frame and Probability 0.0005, the chance would reach 0.05 after
            // 100 misses.
            _currentProbability += Probability * _time.Delta;
        } else { // me ha tocado vía aleatorio => lo hago coincidir con la frecuencia de actualización de la simulación
            _createElementFunction();

            _currentProbability = 0f;
        }
    }

    public void CreateNube() {
        GameObject nube = Instantiate(PrefabNube);
        nube.transform.SetParent(transform);
        nube.transform.localScale = Vector3.one;
        
        // Clouds start 256 units (half of IMAGE_SIZE) left of the rect and end 256 past its right
        // edge. The end height differs from the start by up to Separacion times the rect height,
        // for example ±100 for a height of 400 and 0.25.
        Vector2 start = new Vector2(_transform.rect.xMin - IMAGE_SIZE/2, Random.Range(_transform.rect.yMin, _transform.rect.yMax));
        float yMinMaxSeparacion = _transform.rect.height * Separacion;
        Vector2 end = new Vector2(_transform.rect.xMax + IMAGE_SIZE / 2, start.y + Random.Range(-yMinMaxSeparacion, yMinMaxSeparacion));

        Image img = nube.GetComponent<Image>();
        if (img == null) {
            GameMgr.Warning("No encuentro el Image de la nube");
            return;
        }

        img.sprite = ResourcesHelper.GetRandomNube();
        Color color = img.color;
        color.a = Random.Range(MinNubeAlpha, MaxNubeAlpha);
        img.color = color;

        // la nube anima desde un lado a otro de la capa
        NubeController nc = nube.GetComponent<NubeController>();
        if (nc == null) {
            GameMgr.Warning("No encuentro el nubeController de la nube");
            return;
        }

        // The int overload of Random.Range excludes its maximum, so with the defaults the
        // durations are whole values from 15 to 24.
        nc.ResetAnimationData(start, end, Random.Range(MinNubeDuration, MaxNubeDuration));
        nc.AnimationFinished += AnimatedElementOnAnimationFinished;

        _activeAnimations++;

    }


    public void CreateMancha() {

        GameObject manchaGO = Instantiate(PrefabMancha);
        manchaGO.transform.SetParent(transform);
        manchaGO.transform.localScale = Vector3.one;

        Vector2 position = new Vector2(Random.Range(_transform.rect.xMin, _transform.rect.xMax), Random.Range(_transform.rect.yMin, _transform.rect.yMax));
        (manchaGO.transform as RectTransform).anchoredPosition = position;

        Image img = manchaGO.GetComponent<Image>();
        if (img == null) {
            GameMgr.Warning("No encuentro el Image de la mancha");
            return;
        }

        img.sprite = ResourcesHelper.GetRandomMancha();

        ManchaController mc = manchaGO.GetComponent<ManchaController>();
        if (mc == null) {
            GameMgr.Warning("No encuentro el manchaController de la mancha");
            return;
        }

        // The float overload includes both ends, so stain durations span the full 1 to 5.
        mc.Duration = Random.Range(MinManchaDuration, MaxManchaDuration);
        mc.AnimationFinished += AnimatedElementOnAnimationFinished;

        _activeAnimations++;
    }

    private void AnimatedElementOnAnimationFinished(object sender, System.EventArgs eventArgs) {
        AnimatedElement ae = (AnimatedElement) sender;

        // Unsubscribing before Destroy keeps a second raise from the same element from lowering
        // the counter twice.
        ae.AnimationFinished -= AnimatedElementOnAnimationFinished;

        Destroy(ae.gameObject);
        _activeAnimations--;
    }
}
