/*
 * Moves the RectTransform's anchored position from StartPosition to EndPosition over Duration in
 * simulation time. Once the elapsed time reaches Duration, it raises AnimationFinished on every
 * frame.
 */
using Midabex.Model;
using Midabex.Util;

using UnityEngine;

using Error = Midabex.Util.GameObjectChecker.FailAction;

public class NubeController : AnimatedElement {

    [Tooltip("Posición inicial")]public Vector2 StartPosition;
    [Tooltip("Posición final")]public Vector2 EndPosition;
    [Tooltip("Duración de la animación")]public float Duration;

    private TimeManagement _time;

    private float _timeElapsed;

    private void Start() {
        _time = GameMgr.Instance.GameModel.Simulation.TimeManagement;

        _timeElapsed = 0;
    }

    private void Update() {
        // Vector2.Lerp clamps its factor, so the element rests at EndPosition once the time is up.
        Vector2 current = Vector2.Lerp(StartPosition, EndPosition, _timeElapsed/Duration);

        RectTransform rt = (RectTransform) transform;
        rt.anchoredPosition = current;

        _timeElapsed += _time.Delta;

        if (_timeElapsed >= Duration) { // llamamos a que han terminado la animación
            FireAnimationFinished();
        }

    }

    /// <summary>
    /// Resets the elapsed time, so the cloud restarts from the new start point even if it was
    /// already moving.
    /// </summary>
    public void ResetAnimationData(Vector2 start, Vector2 end, float duration) {
        StartPosition = start;
        EndPosition = end;
        Duration = duration;
        _timeElapsed = 0;
    }
}
