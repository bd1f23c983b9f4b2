/*
 * Counts calls to Repetition and invokes OnRepeat when Repetitions calls arrive within
 * SecondsToReset of the first one; a coroutine started by that first call zeroes the count if the
 * window lapses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class RepetitionEvent : MonoBehaviour
{
    public float SecondsToReset = 1f;
    public int Repetitions = 3;

    public UnityEvent OnRepeat;

    private int _currentRepetitions;
    private Coroutine _resetRepetitionsCoroutine;

    public void Repetition()
    {
        if (_resetRepetitionsCoroutine == null)
            _resetRepetitionsCoroutine = StartCoroutine(ResetRepetitions());

        _currentRepetitions++;
        if (_currentRepetitions < Repetitions)
            return;

        // Stopping the timer first keeps it from later zeroing a count that belongs to a new
        // window.
        StopCoroutine(_resetRepetitionsCoroutine);

        OnRepeat.Invoke();

        _currentRepetitions = 0;
        _resetRepetitionsCoroutine = null;
    }

    private IEnumerator ResetRepetitions()
    {
        yield return new WaitForSeconds(SecondsToReset);

        _currentRepetitions = 0;
        _resetRepetitionsCoroutine = null;
    }
}
