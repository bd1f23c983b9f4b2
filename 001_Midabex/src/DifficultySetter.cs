/*
 * Sets the game's global difficulty; the parameterless overload uses the inspector-set Dificultad,
 * so a UnityEvent can call it without arguments.
 */
using UnityEngine;

public class DifficultySetter : MonoBehaviour
{
    public EnmDificultad Dificultad;

    public void SetDificultad()
    {
        SetDificultad(Dificultad);
    }

    public void SetDificultad(EnmDificultad dificultad)
    {
        GameMgr.Instance.Dificultad = dificultad;
    }
}
