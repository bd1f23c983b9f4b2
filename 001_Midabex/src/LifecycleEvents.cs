/*
 * Exposes Unity lifecycle messages as inspector-wired UnityEvents. Unity calls Awake, OnEnable and
 * Start on setup, and OnDisable and OnDestroy on teardown; OnEnable and OnDisable can repeat.
 */
using UnityEngine;
using UnityEngine.Events;

public class LifecycleEvents : MonoBehaviour
{
    public UnityEvent OnAwake;
    public UnityEvent OnStart;
    public UnityEvent OnOnEnable;
    public UnityEvent OnOnDisable;
    public UnityEvent OnOnDestroy;

    private void Awake()
    {
        OnAwake.Invoke();
    }

    private void OnEnable()
    {
        OnOnEnable.Invoke();
    }

    private void Start()
    {
        OnStart.Invoke();
    }

    private void OnDisable()
    {
        OnOnDisable.Invoke();
    }

    private void OnDestroy()
    {
        OnOnDestroy.Invoke();
    }
}
