/*
 * Base for screens GUIManager switches; Name is the index key, and OnShow/OnHide run on becoming
 * or leaving current.
 */
using UnityEngine;

[System.Serializable]
public abstract class IManagedGUI : MonoBehaviour
{
    public abstract string Name { get; }
    public abstract void OnShow();
    public abstract void OnHide();
}
