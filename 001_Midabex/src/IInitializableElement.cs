using System;
using UnityEngine;

/// <summary>
/// Elementos que pueden inicializarse
/// </summary>
[Serializable]
public abstract class IInitializableElement : MonoBehaviour
{

    /// <summary>
    /// Se dispara cuando todo este elemento ha terminada de inicializarse
    /// </summary>
    public abstract event EventHandler InitializationComplete;
    public abstract bool IsInitialized();
}
