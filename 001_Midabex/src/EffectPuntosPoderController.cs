/*
 * Flies the "+N" power points of a picked tack from the tack to the power points counter.
 * LaunchNumberCoroutine copies the start position at once (the tack is destroyed at the end of
 * the frame), moves a PrefabNumero label to Destino over Duracion seconds and then removes it;
 * the owner runs it and credits the points when it ends. If this object is disabled while labels
 * are flying, the owners' coroutines are stopped, the labels removed and AnimationAborted raised,
 * so the owners credit the pending points at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

public class EffectPuntosPoderController : MonoBehaviour
{
    private static EffectPuntosPoderController _instance;

    public static EffectPuntosPoderController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EffectPuntosPoderController>();
            }

            return _instance;
        }
    }

    public event EventHandler AnimationAborted;

    [Tooltip("Prefab con el Text del número que vuela")]
    public GameObject PrefabNumero;
    [Tooltip("Contador de puntos de poder al que vuelan los números")]
    public RectTransform Destino;
    [Tooltip("Duración del vuelo en segundos")]
    public float Duracion = 1f;

    private readonly List<MonoBehaviour> _owners = new List<MonoBehaviour>();
    private readonly List<GameObject> _numeros = new List<GameObject>();

    private void Awake()
    {
        if (_instance == null)
            _instance = this;

        if (!PrefabNumero)
        {
            GameObjectChecker.DestroyComponent(this, "No has asignado el PrefabNumero en " + name + ".");
        }

        if (!Destino)
        {
            GameObjectChecker.DestroyComponent(this, "No has asignado el Destino en " + name + ".");
        }
    }

    public IEnumerator LaunchNumberCoroutine(RectTransform from, string text, MonoBehaviour owner)
    {
        Vector3 origen = from.position;
        GameObject numero = Instantiate(PrefabNumero);
        numero.transform.SetParent(transform);
        numero.transform.localScale = Vector3.one;
        numero.transform.position = origen;
        numero.GetComponent<Text>().text = text;
        _owners.Add(owner);
        _numeros.Add(numero);

        for (float t = 0; t < Duracion; t += Time.deltaTime)
        {
            numero.transform.position = Vector3.Lerp(origen, Destino.position, t / Duracion);
            yield return null;
        }

        _owners.Remove(owner);
        _numeros.Remove(numero);
        Destroy(numero);
    }

    private void OnDisable()
    {
        if (_numeros.Count == 0)
            return;

        foreach (MonoBehaviour owner in _owners)
        {
            if (owner != null) owner.StopAllCoroutines();
        }
        foreach (GameObject numero in _numeros)
        {
            Destroy(numero);
        }
        _owners.Clear();
        _numeros.Clear();

        var handler = AnimationAborted;
        if (handler != null) handler(this, EventArgs.Empty);
    }
}
