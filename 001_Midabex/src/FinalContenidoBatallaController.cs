/*
 * Animates the result of a LlenarHucha challenge as a slider that swings between random positions
 * before landing on the outcome. SetRetoExecution stores the challenge, shows a random phrase,
 * hides the objectives text and starts the animation. Each AnimationFinished from the
 * SliderAnimation moves the slider to the next precomputed position and shows a new phrase. After
 * the last position it shows the coloured success or failure text, plays the matching sound, lists
 * the consequences and raises AnimationComplete for the owning panel.
 */
using System;
using System.Linq;
using Midabex.Audio;
using Midabex.Happenings;
using Midabex.Model;
using Midabex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class FinalContenidoBatallaController : GUIController
{
	public event EventHandler AnimationComplete;
	protected virtual void FireAnimationComplete()
	{
		if (AnimationComplete != null) AnimationComplete(this, EventArgs.Empty);
	}

	/// <summary>
	/// Total number of stops including the final outcome stop, which takes the last slot, so it
	/// must be at least 1.
	/// </summary>
	[Tooltip("Número de posiciones que recorrerá el slider antes de parar")]
	public int NumPosiciones = 5;

	public SliderAnimation SliderAnimation;
	public Text            TextoResultado;
	public Text            TextoObjetivos;
	
	private RetoLlenarHuchaExecution _reto;
	/// <summary>
	/// Alternates direction between successive intermediate positions and keeps its value across
	/// animations.
	/// </summary>
	private bool             _growing;
	private float[]          _posiciones;
	private int              _currentPos;

	public override bool Init()
	{
		if (SliderAnimation == null) {
			GameObjectChecker.DestroyComponent(this, "No has asignado el SliderAnimation en " + name + ".");
		}

		if (TextoResultado == null) {
			GameObjectChecker.DestroyComponent(this, "No has asignado el TextoResultado en " + name + ".");
		}

		if (TextoObjetivos == null) {
			GameObjectChecker.DestroyComponent(this, "No has asignado el TextoObjetivos en " + name + ".");
		}

		SliderAnimation.Init();

		return true;
	}

	private void Awake()
	{
	}

	public void StartAnimation()
	{
		int paid = _reto.Paid;
		const float sliderIni = 0.2f;
		const float sliderFin = 0.8f;
		// The slider starts at paid/target mapped into 0.2–0.8 by Lerp. For example, paid 25 of
		// target 100 gives 0.25 and a start of 0.35; paying more than the target still gives 0.8
		// because Lerp clamps.
		float valorPresupuestoRespectoObjetivo = (float) paid / _reto.Target;

		SliderAnimation.SetValue(Mathf.Lerp(sliderIni, sliderFin, valorPresupuestoRespectoObjetivo));
		
		// Intermediate stops start from the raw ratio, not the lerped value. Each stop moves
		// 0.2–0.6 in alternating direction and is clamped to 0.05–0.95.
		float lastPos = valorPresupuestoRespectoObjetivo;
		_posiciones = new float[NumPosiciones];
		for (int i = 0; i < NumPosiciones - 1; i++) {
			_posiciones[i] =  Mathf.Clamp(lastPos + UpdateGrowing() * UnityEngine.Random.Range(0.2f, 0.6f), 0.05f, 0.95f);
			lastPos = _posiciones[i];
		}

		// The final stop is 0 on failure and 1 otherwise.
		_posiciones[NumPosiciones - 1] = _reto.State == RetoExecution.EnmFinishType.Failure ? 0 : 1;

		SliderAnimation.AnimationFinished += SliderAnimationOnAnimationFinished;
		_currentPos = 0;
		// Setting TargetValue starts the first move; the finished handler chains the rest.
		SliderAnimation.TargetValue = _posiciones[_currentPos];
	}

	private void SliderAnimationOnAnimationFinished(object sender, EventArgs eventArgs)
	{
		_currentPos++;
		if (_currentPos < NumPosiciones) {
			SliderAnimation.TargetValue = _posiciones[_currentPos];
			TextoResultado.text = GetRandomResultado();
		} else {
			// Detached before the final texts, so later slider animations do not re-enter this
			// sequence.
			SliderAnimation.AnimationFinished -= SliderAnimationOnAnimationFinished;

			bool success = _reto.State == RetoExecution.EnmFinishType.Success;
			LanguageManager localization = LanguageManager.Instance;
			
			if (success) {
				TextoResultado.text = "<color='green'>" + localization.GetTextValue("Game.Retos.Success") + "</color>";
				DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ChallengeSuccess);
			} else {
				TextoResultado.text = "<color='red'>" + localization.GetTextValue("Game.Retos.Failure") + "</color>";
				DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ChallengeFail);
			}
			TextoObjetivos.gameObject.SetActive(true);

			// Picks the success or failure list to match the state; an empty result list leaves
			// the objectives text empty.
			string[] resultsList= localization.GetResultList(success ? _reto.Description.SuccessList : _reto.Description.FailureList, _reto);
			string resultString= string.Empty;
			if (resultsList.Length > 0) {
				resultString = resultsList
					.Aggregate(string.Empty, (current, successString) => current + (" - " + successString + "\n"));
			}
			TextoObjetivos.text = resultString;

			FireAnimationComplete();
		}
	}

	/// <summary>
	/// Flips direction and returns +1 or -1. On first use _growing starts false, so the first step
	/// goes up.
	/// </summary>
	public int UpdateGrowing()
	{
		_growing = !_growing;
		return _growing ? 1 : -1;
	}

	public void SetRetoExecution(RetoLlenarHuchaExecution reto)
	{
		_reto = reto;
		TextoResultado.text = GetRandomResultado();
		TextoObjetivos.gameObject.SetActive(false);
		StartAnimation();
	}

	private string GetRandomResultado()
	{
		return _reto.Description.HappeningPolicy == GameHappeningDescription.EnmHappeningPolicy.Batalla ?
			LanguageManager.Instance.GetRandomFraseDeGuerra() : LanguageManager.Instance.GetRandomFraseDeHucha();
	}

}
