/*
 * Unity component whose OpenUrl method opens the Url field through Application.OpenURL.
 */
using UnityEngine;

public class OpenUrlComponent : MonoBehaviour
{
	public string Url;

	[Tooltip("Abrir en una nueva ventana. Sólo funciona en el navegador")]
	public bool NewWindow;

	public void OpenUrl()
	{
		Application.OpenURL(Url);
	}
}
