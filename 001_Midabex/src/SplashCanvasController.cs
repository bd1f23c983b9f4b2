/*
 * Holds the splash screen until the logo sequence and every listed element have finished, then
 * loads the Menu scene. Start counts the unfinished elements into Remaining and subscribes to each
 * of them. When the count reaches zero, the menu loads only if the logos are done. If the logos
 * finish first, a fallback screen with animated dots appears, and a half-second sleep element is
 * added to the count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SplashCanvasController : MonoBehaviour
{
	/// <summary>
	/// Indica los elementos que necesitan
	/// </summary>
	public List<IInitializableElement> Initialization = new List<IInitializableElement>();

	public IInitializableElement LogoChanger;
	public GameObject PantallaUltimoRecurso;
	public Text TextoAAnimar;

	private int _remaining;
	public int Remaining
	{
		get { return _remaining; }
		set
		{
			_remaining = value;
			if (_remaining == 0)
			{
				OnInitializationComplete();
			}
		}
	}

	/// <summary>
	/// Se dispara cuando se considera que la pantalla está cargada
	/// </summary>
	private void OnInitializationComplete()
	{
		//es el propio logo, no progress bar, porque me siento mal en iOs (siempre se muestra)
		if (LogoChanger.IsInitialized())
		{
			GameMgr.Instance.LoadScene("Menu");
		}
	}

	private void LogosTerminados(object sender, EventArgs eventArgs)
	{
		if (Remaining == 0)
		{
            GameMgr.Instance.LoadScene("Menu");
		}
		else
		{
			LogoChanger.enabled = false;

			PantallaUltimoRecurso.SetActive(true);

			SleepInitializeableElement sie = gameObject.AddComponent<SleepInitializeableElement>();
			sie.Wait(0.5f);
			sie.InitializationComplete += ElementOnInitializationComplete;
			Initialization.Add(sie);
			Remaining++;

		    StartCoroutine(AnimaTexto());
		}
	}
    private IEnumerator AnimaTexto()
    {
        int puntos = 0;
        string orig = TextoAAnimar.text;
        while (true)
        {
            yield return new WaitForSeconds(0.4f);
            puntos++;
            // The text cycles from 0 to 4 dots every 0.4 seconds and is rebuilt from the original
            // text each time.
            puntos %= 5;
            TextoAAnimar.text = orig;
            for (int i = 0; i < puntos; i++)
            {
                TextoAAnimar.text += '.';
            }
        }
    }

	// Use this for initialization
	void Start()
	{

		// This goes through the property, so an empty list runs the completion check immediately.
		// For example, 3 elements with 1 already done leave Remaining at 2.
		Remaining = Initialization.Count;
		foreach (IInitializableElement element in Initialization)
		{
			if (element.IsInitialized())
			{
				Remaining--;
			}
			else
			{
				element.InitializationComplete += ElementOnInitializationComplete;
			}
		}
		LogoChanger.InitializationComplete += LogosTerminados;
	}

	private void ElementOnInitializationComplete(object sender, EventArgs eventArgs)
	{
		IInitializableElement elem = (IInitializableElement) sender;
		// Unsubscribes so that a repeated event from the same element cannot count it twice.
		elem.InitializationComplete -= ElementOnInitializationComplete;
		Remaining--;
	}
}
