using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Realiza una vez la "inicialización" de este elemento, duerme unos segundos y, cuando termina avisa de que ha terminado
/// </summary>
public class SleepInitializeableElement : IInitializableElement
{
    //-------------------- PROPIEDADES INTERNAS --
    private bool _end;
    //--------------------------------------------
    

    //--------------------- Para controlar la inicializacion -----
    /// <summary>
    /// Se dispara cuando todo este elemento ha terminada de inicializarse
    /// </summary>
    public override event EventHandler InitializationComplete;

    public void Wait(float seconds)
    {
        StartCoroutine(WaitCoroutine(seconds));
    }
    private IEnumerator WaitCoroutine(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        _end = true;
        OnInitializationComplete();
    }

    public override bool IsInitialized()
    {
        return _end;
    }
    //-------------------------------------------------

    protected virtual void OnInitializationComplete()
    {
        EventHandler handler = InitializationComplete;
        if (handler != null) handler(this, EventArgs.Empty);
    }
}
