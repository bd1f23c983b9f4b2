/*
 * Shows details of a running challenge: shield, title, description, reward and penalty lists,
 * deadline and progress. It also lets the player spend available power points on payable
 * challenges. SetReto fills everything, and UpdateObjetivoInfo refreshes the progress part, which
 * OnButtonSumar reuses after paying. Update recomputes each frame whether the add button can be
 * pressed, and Start caches the simulation model that OnButtonSumar charges.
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

public class CanvasInfoRetoController : GUIController
{
	public Image ImageEscudo;
	public Text TextTitulo;
	public Text TextDescripcion;
	public Text TextRecompensa;
	public Text TextFecha;
	public Slider SliderObjetivo;
	public Button ButtonSumar;
	public Text TextObjetivo;
	public Text TextPuntosUsados;

	private SimulationModel _simulationModel;
	private RetoExecution _retoExecution;
	private LanguageManager _localization;

	/// <summary>
	/// Lazily caches LanguageManager.Instance on first access.
	/// </summary>
	private LanguageManager Localization
	{
		get
		{
			if (_localization == null) {
				_localization = LanguageManager.Instance;
			}
			return _localization;
		}
	}

	public override bool Init()
	{
		return base.Init() &&
		       CheckCampo(ImageEscudo, "ImageEscudo") &&
		       CheckCampo(TextTitulo, "TextTitulo") &&
		       CheckCampo(TextDescripcion, "TextDescripcion") &&
		       CheckCampo(TextRecompensa, "TextRecompensa") &&
		       CheckCampo(TextFecha, "TextFecha") &&
		       CheckCampo(SliderObjetivo, "SliderObjetivo") &&
		       CheckCampo(ButtonSumar, "ButtonSumar") &&
		       CheckCampo(TextObjetivo, "TextObjetivo") &&
		       CheckCampo(TextPuntosUsados, "TextPuntosUsados");
	}

	void Start()
	{
		_simulationModel = GameMgr.Instance.GameModel.Simulation;
	}

	void Update()
	{
		// Runs every frame, so SetReto must have run before the panel updates; CanPayNow sets
		// interactivity here, while IsPayable sets visibility in UpdateObjetivoInfo.
		ButtonSumar.interactable = _retoExecution.CanPayNow();
	}

	public void SetReto(RetoExecution retoExecution)
	{
		_retoExecution = retoExecution;

		ImageEscudo.sprite = _retoExecution.Description.DescriptionIcon == null ?
			ResourcesHelper.GetEscudoRetoSprite(_retoExecution.Description.HappeningPolicy) :
			_retoExecution.Description.DescriptionIcon;
		TextTitulo.text = _retoExecution.Name;
		TextDescripcion.text = _retoExecution.TextDescription;

		// Each non-empty list becomes a localized header plus one " - item" line per result. For
		// example, success results a and b give "<header>\n - a\n - b\n\n\n".
		string recompensa = string.Empty;
		if (_retoExecution.Description.SuccessList.list.Count != 0) {
			recompensa = string.Format("{0}\n{1}\n\n",
				Localization.GetTextValue("Game.Retos.Success"),
				Localization.GetResultList(_retoExecution.Description.SuccessList, _retoExecution)
					.Aggregate(string.Empty,
						(current, newString) => current + (" - " + newString + "\n")));
		} 
		// Appended with +=, so the failure section follows the success section when both exist.
		if (_retoExecution.Description.FailureList.list.Count != 0) {
			recompensa += string.Format("{0}\n{1}",
				Localization.GetTextValue("Game.Retos.Failure"),
				Localization.GetResultList(_retoExecution.Description.FailureList, _retoExecution)
					.Aggregate(string.Empty,
						(current, newString) => current + (" - " + newString + "\n")));
		}
		TextRecompensa.text = recompensa;

		DateTime fechaLimite = _retoExecution.FinishDate;
		TextFecha.text = string.Format(Localization.GetTextValue("Game.Retos.FechaLimite"), Localization.GetFecha(fechaLimite));

		UpdateObjetivoInfo(_retoExecution);
	}

	private void UpdateObjetivoInfo(RetoExecution retoExecution)
	{
		ButtonSumar.gameObject.SetActive(retoExecution.IsPayable());

		TextObjetivo.text = Localization.GetObjetivoDescription(retoExecution.Description.Objetivo, _retoExecution);

		SliderObjetivo.value = retoExecution.GetObjectivePercent();

		// Only RetoPagable executions have a paid amount; the counter is hidden for others and
		// while nothing has been paid.
		RetoPagable retoPagable = retoExecution as RetoPagable;
		if (retoPagable == null) {
			TextPuntosUsados.enabled = false;
		} else {
			TextPuntosUsados.enabled = retoPagable.Paid > 0;
			TextPuntosUsados.text = retoPagable.Paid.ToString();
		}
	}

	public void OnButtonSumar()
	{
		RetoPagable retoPagable = _retoExecution as RetoPagable;
		if(retoPagable== null)return;

		// Pays the smaller of what the challenge still accepts and the truncated available points.
		// For example, MaxToPay 30 with 12.7 points available pays 12.
		int topay  = Math.Min(retoPagable.MaxToPay(), (int) _simulationModel.PuntosDePoderDisponibles);
		retoPagable.Pay(topay);
		// The same amount paid into the challenge is taken out of the simulation's pool.
		_simulationModel.PuntosDePoderDisponibles -= topay;

		UpdateObjetivoInfo(retoPagable);
	}
}
