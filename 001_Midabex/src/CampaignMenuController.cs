/*
 * Drives the campaign menu: it picks which period to open, keeps the selected period and mission,
 * and hands out character gifts. Start configures the period buttons, may grant the first-mission
 * gift, then opens a period through SetNextMission. SetCurrentPeriodo rebuilds the mission list,
 * clears the mission, preselects the next open one and sets up the epoch gift slider. When the
 * slider reaches the needed stars and the store grants the gift, a popup follows once the slider
 * animation ends. SetCurrentMision feeds the description panel, and StartGame stores the chosen
 * mission in GameMgr and loads the loading scene.
 */
using System;
using System.Linq;
using Midabex.Audio;
using Midabex.Configuration;
using Midabex.Store;
using Midabex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
// ReSharper disable All

public class CampaignMenuController : GUIController {

	public PanelPeriodosConfigurator PanelPeriodosConfigurator;

	public PanelCampanasController PanelCampanasController;

	public PanelDescripcionCampanaController PanelDescripcionCampanaController;

	public PanelEpochGiftController PanelEpochGiftController;

	public CanvasEpochGiftController OnEpochGiftPopup;

	private Periodo _currentPeriodo;

	private RoundConfiguration _currentMision;

	public override bool Init () {
		return base.Init ()
		       && CheckCampo (PanelPeriodosConfigurator, "PanelPeriodosConfigurator")
		       && CheckCampo (PanelCampanasController, "PanelCampanasController")
		       && CheckCampo (PanelDescripcionCampanaController, "PanelDescripcionCampanaController")
		       && CheckCampo (PanelEpochGiftController, "PanelEpochGiftController");
	}

	private void Start () {
		PanelPeriodosConfigurator.ConfigureButtons ();

		GameMgr gameMgr = GameMgr.Instance;
		// Needs at least one period with at least one mission; the gift depends only on that first
		// mission being passed on Facil or Normal.
		Periodo firstPeriodoConfiguration = gameMgr.GameConfiguration.Periodos [0];
		RoundConfiguration firstMissionConfiguration = firstPeriodoConfiguration.Misiones.List [0];
		DifficultyConfiguration firstDifficultyConfiguration =
			firstMissionConfiguration.GetDifficultyConfiguration (EnmDificultad.Facil);
		DifficultyConfiguration secondDifficultyConfiguration =
			firstMissionConfiguration.GetDifficultyConfiguration (EnmDificultad.Normal);

		//  Check if the player has completed once the game and get a gift
		if (firstDifficultyConfiguration.Superado || secondDifficultyConfiguration.Superado) {
			MidabexStoreController charlieStoreController = MidabexStoreController.Instance;
			// The popup is shown only when this store call returns true.
			if (charlieStoreController.giftFirstMissionCharacter ()) {
				PersonajeConfiguration character = gameMgr.GameConfiguration.Personajes.getFirstMissionGift ();
				string title = LanguageManager.Instance.GetTextValue ("GUI.MissionGift.Title");
				string subtitle = LanguageManager.Instance.GetTextValue ("GUI.MissionGift.Subtitle");
				ShowGiftPopup (character, title, subtitle, true);
			}
		}

		SetNextMission ();
	}

	/// <summary>
	/// Chooses a period in this order. On Normal, first comes the first period whose gift character
	/// is not Regalado and whose stars reach the requirement. Then comes the CurrentEpochData
	/// period when a next mission is set, then the first reachable period not completed, then the
	/// last reachable completed one, and finally P1. Reachable means Milestone &gt;=
	/// DisponibleDesde. Example: with P1 completed and P2 reachable but not completed, P2 opens.
	/// </summary>
	private void SetNextMission () {
		GameMgr gameMgr = GameMgr.Instance;
		EnmDificultad difficulty = gameMgr.Dificultad;
		PersonajeList personajes = gameMgr.GameConfiguration.Personajes;

		if (difficulty == EnmDificultad.Normal) {
			//  Check if there is a epoch gift to give
			foreach (Periodo period in gameMgr.GameConfiguration.Periodos) {
				var personaje = personajes.getByPeriodGift (period.PeriodId);

				if (personaje == null) continue;
				if (personaje.Estado == PersonajeConfiguration.EstadoPersonaje.Regalado) continue;

				int maxStars = personaje.EstrellasNecesarias;
				int actualStars = period.GetTotalEstrellas (difficulty);

				// Example: a gift needing 9 stars with 9 earned opens that period first, while its
				// gift is still pending.
				if (actualStars >= maxStars) {
					PanelPeriodosConfigurator.ActivatePeriod (period.PeriodId);
					return;
				}
			}
		}

		//  If the programmer has defined the next mission to play on gameMgr, we set it
		if (gameMgr.NextMissionConfiguration != null) {
			// The period comes from CurrentEpochData, which SetCurrentPeriodo keeps in step with
			// the shown period, not from the mission itself.
			Periodo.EnumPeriodId periodOfTheMission = gameMgr.CurrentEpochData.Id;
			PanelPeriodosConfigurator.ActivatePeriod (periodOfTheMission);
			return;
		}

		//  If the player has not completed the game, we take him to the next mission
		Periodo nextPeriodo = gameMgr.GameConfiguration.Periodos.FirstOrDefault (
			                  periodo =>
				                  (gameMgr.Milestone >= periodo.DisponibleDesde) && (!periodo.Completed (difficulty)));
		if (nextPeriodo != null) {
			PanelPeriodosConfigurator.ActivatePeriod (nextPeriodo.PeriodId);
			return;
		}
		nextPeriodo = gameMgr.GameConfiguration.Periodos.LastOrDefault (
			          periodo => (gameMgr.Milestone >= periodo.DisponibleDesde) && (periodo.Completed (difficulty)));
		if (nextPeriodo != null) {
			PanelPeriodosConfigurator.ActivatePeriod (nextPeriodo.PeriodId);
			return;
		}

		//  Next mission not found, we take him to the first one
		PanelPeriodosConfigurator.ActivatePeriod (Periodo.EnumPeriodId.P1);
	}

	public Periodo GetCurrentPeriodo () { return _currentPeriodo; }

	/// <summary>
	/// Reselecting the same period does nothing, so the mission list is not rebuilt and the gift is
	/// not requested again.
	/// </summary>
	public void SetCurrentPeriodo (Periodo periodo) {
		if (periodo == _currentPeriodo) return;
		_currentPeriodo = periodo;
		// SetNextMission reads this id back when a next mission is pending.
		GameMgr.Instance.CurrentEpochData.Description = _currentPeriodo.Description;
		GameMgr.Instance.CurrentEpochData.Id = _currentPeriodo.PeriodId;

		PanelCampanasController.SetPeriodo (_currentPeriodo);

		//  Select default mission
		SetCurrentMision (null);
		// SetCurrentMision(null) has emptied the description and disabled the start button; the
		// next open mission for the current difficulty is then switched on in the list.
		PanelCampanasController.ActivateMission (
			_currentPeriodo.GetNextOpenMission (GameMgr.Instance.Dificultad));


		//  Configure Epoch gift
		if (GameMgr.Instance.Dificultad == EnmDificultad.Facil) {
			PanelEpochGiftController.gameObject.SetActive (false);
			return;
		}

		//  Get character
		Periodo.EnumPeriodId periodId = _currentPeriodo.PeriodId;
		PersonajeList personajeList = GameMgr.Instance.GameConfiguration.Personajes;
		PersonajeConfiguration personajeConfiguration = personajeList.getByPeriodGift (periodId);
		if (personajeConfiguration == null) {
			//  Period has not character to gift
			PanelEpochGiftController.gameObject.SetActive (false);
			return;
		}
		// Reached only on difficulties other than Facil and for periods that have a gift
		// character.
		PanelEpochGiftController.gameObject.SetActive (true);

		//  Get amount of stars of the character
		int maxStars = personajeConfiguration.EstrellasNecesarias;
		int actualStars = _currentPeriodo.GetTotalEstrellas (GameMgr.Instance.Dificultad);

		//  Update slider
		PanelEpochGiftController.SetPersonaje (personajeConfiguration);
		PanelEpochGiftController.SetMaxStars (maxStars);
		PanelEpochGiftController.SetStars (actualStars);
		// The popup waits for AnimationFinished, which the gift panel forwards from the slider's
		// animation component.
		if (actualStars >= maxStars) {
			//  Maximum stars reached, try to gift character
			MidabexStoreController charlieStoreController = MidabexStoreController.Instance;
			bool success = charlieStoreController.giftPeriodCharacter (periodId);

			if (success) {
				// Subscribed only when the store grants the gift; the handler removes itself on
				// its first call.
				PanelEpochGiftController.AnimationFinished += PanelEpochGiftControllerOnAnimationFinished;
			}
		}
	}

	/// <summary>
	/// Unsubscribes first, so it runs once per subscription. The character is looked up again for
	/// the period current when the animation ends, and nothing shows if no period is set.
	/// </summary>
	private void PanelEpochGiftControllerOnAnimationFinished (object sender, EventArgs eventArgs) {
		PanelEpochGiftController.AnimationFinished -= PanelEpochGiftControllerOnAnimationFinished;

		if (_currentPeriodo == null) return;
		Periodo.EnumPeriodId periodId = _currentPeriodo.PeriodId;
		PersonajeList personajeList = GameMgr.Instance.GameConfiguration.Personajes;
		PersonajeConfiguration personajeConfiguration = personajeList.getByPeriodGift (periodId);
		ShowGiftPopup (personajeConfiguration,
			LanguageManager.Instance.GetTextValue ("GUI.EpochGift.Title"),
			LanguageManager.Instance.GetTextValue ("GUI.EpochGift.Subtitle"), true);
	}

	/// <summary>
	/// This method shows a popup window with the epoch gift
	/// </summary>
	public void ShowEpochGiftPopup () {
		//  Get character
		Periodo.EnumPeriodId periodId = _currentPeriodo.PeriodId;
		PersonajeList personajeList = GameMgr.Instance.GameConfiguration.Personajes;
		PersonajeConfiguration personajeConfiguration = personajeList.getByPeriodGift (periodId);
		if (personajeConfiguration == null) return;

		string title = LanguageManager.Instance.GetTextValue ("GUI.EpochGift.Title");
		string subtitle = LanguageManager.Instance.GetTextValue ("GUI.EpochGift.Subtitle");
		ShowGiftPopup (personajeConfiguration, title, subtitle, true);
	}

	/// <summary>
	/// Every gift popup in this class goes through here: it fills the shared popup, then makes it
	/// the current GUI through GUIManager.
	/// </summary>
	public void ShowGiftPopup (PersonajeConfiguration personaje, string title, string subtitle, bool showSubtitle) {
		OnEpochGiftPopup.SetPersonaje (personaje);
		OnEpochGiftPopup.SetTitle (title);
		OnEpochGiftPopup.SetSubtitle (subtitle);
		OnEpochGiftPopup.ShowSubtitle (showSubtitle);
		GUIManager.Instance.SetCurrentGUI (OnEpochGiftPopup.gameObject);
	}

	/// <summary>
	/// The same mission, including null twice, returns early; null disables the description panel's
	/// start button.
	/// </summary>
	public void SetCurrentMision (RoundConfiguration mision) {
		if (mision == _currentMision) return;
		_currentMision = mision;

		PanelDescripcionCampanaController.SetCampana (mision);
	}

	/// <summary>
	/// Checks if there is any mission selected
	/// </summary>
	public bool hasMission () { return _currentMision != null; }

	/// <summary>
	/// Starts the new game
	/// </summary>
	public void StartGame () {
		// Without a selected mission nothing happens; otherwise ambient music is stopped with a
		// 0.5 argument and the "LoadScene" scene is loaded.
		if (_currentMision == null) return;
		GameMgr.Instance.NextMissionConfiguration = _currentMision;

		DalteVexSoundManager.Instance.StopAmbientMusic (0.5f);
		GameMgr.Instance.LoadScene ("LoadScene");
	}
}
