using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Anima un "logo" (un color de fondo, una imagen y un texto)
/// </summary>
[RequireComponent(typeof(Image))]
public class LogoAnimationController : MonoBehaviour
{
	//------------------- OBJETOS PROPIOS DEL INSPECTOR --------
	public Image LogoImage;
	//------------------------------------------------
	

	//---------- OBJETOS INTERNOS ----------------------
	private Image _image;
	//--------------------------------------------------
	

	//---------------------------------------- EVENTOS ------------------------------------------
	/// <summary>
	/// Evento asociado al fin de la animación de textura (porque el de color, en circunstancias normales, terminará mucho antes)
	/// </summary>
	public event EventHandler AnimationFinished;
	//-------------------------------------------------------------------------------------------


	//-------------------------------------- MONOBEHAVIOUR -----
	void Awake()
	{
		if (LogoImage == null)
		{
			foreach (Transform child in transform)
			{
				Image i = child.GetComponent<Image>();
				if (i != null)
				{
					LogoImage = i;
					break;
				}
			}
		}
		if (LogoImage == null)
		{
			GameMgr.Warning("No se encuentra la imagen para los logos. No se mostrarán");
		}

		_image = GetComponent<Image>();
	}
	//---------------------------------------------------------
	//-------------ANIMACIONES ----------------------------------------
	/// <summary>
	/// Pasa a animar un logo con el color de fondo, textura y tiempos pasados
	/// </summary>
	/// <param name="backColor">Color al que debe transformarse el fondo</param>
	/// <param name="sprite">Sprite que debe mostrarse como logo</param>
	/// <param name="in">Duración de la entrada del logo</param>
	/// <param name="stay">Duración de la estancia del logo</param>
	/// <param name="out">Duración de la salida del logo</param>
	public void SetAnimation(Color backColor, Sprite sprite, float @in, float stay, float @out)
	{
		StartCoroutine(CoroutineLogoAnim(backColor, sprite, @in, stay, @out));
	}

	private delegate void UpdateFunctionDelegate();
	#region Coroutines
	/// <summary>
	/// Rutina que controla esta animación
	/// </summary>
	/// <param name="backColor">Color al que debe transformarse el fondo</param>
	/// <param name="sprite">Sprite que debe mostrarse como logo</param>
	/// <param name="in">Duración de la entrada del logo</param>
	/// <param name="stay">Duración de la estancia del logo</param>
	/// <param name="out">Duración de la salida del logo</param>
	/// <returns></returns>
	private IEnumerator CoroutineLogoAnim(Color backColor, Sprite sprite, float @in, float stay, float @out)
	{

		Color initBGColor = _image.color;
		Color targetBGColor = backColor;

		if (LogoImage != null)
		{
			Color tmp = LogoImage.color;
			tmp.a = 0;
			LogoImage.color = tmp;
			LogoImage.sprite = sprite;

			RectTransform rect = LogoImage.transform as RectTransform;
			rect.sizeDelta = sprite.rect.size;
		}

		//Primero la transición de color (duración de la primera fase: 0.3 segundos)
		float _elapsed = 0;
		Color source = initBGColor;
		Color target = targetBGColor;
		while (_elapsed <= 0.3f)
		{
			_image.color = Color.Lerp(source, target, _elapsed / 0.3f);
			_elapsed += Time.deltaTime;
			yield return null;
		}
		_image.color = targetBGColor;
		if (LogoImage == null)
		{
			OnAnimationFinished();
			yield break;
		}
		
		//Ahora la entrada del logo
		_elapsed = 0;
		source = LogoImage.color;
		source.a = 0;
		target = LogoImage.color;
		target.a = 1;
		while (_elapsed < @in)
		{
			LogoImage.color = Color.Lerp(source, target, _elapsed / @in);
			_elapsed += Time.deltaTime;
			yield return null;
		}
		LogoImage.color = target;

		//Ahora la estancia del logo
		yield return new WaitForSeconds(stay);

		//Ahora la salida del color
		_elapsed = 0;
		source = LogoImage.color;
		source.a = 1;
		target = LogoImage.color;
		target.a = 0;
		while (_elapsed < @out)
		{
			LogoImage.color = Color.Lerp(source, target, _elapsed / @out);
			_elapsed += Time.deltaTime;
			yield return null;
		}
		LogoImage.color = target;


		OnAnimationFinished();
	}
	#endregion
	//-----------------------------------------------------------

	//------------Disparador de eventos ---------------------

	/// <summary>
	/// Se dispara cuando finaliza la animación del logo
	/// </summary>
	protected virtual void OnAnimationFinished()
	{
		EventHandler handler = AnimationFinished;
		if (handler != null) handler(this, EventArgs.Empty);
	}
	//-------------------------------------------------------
}
