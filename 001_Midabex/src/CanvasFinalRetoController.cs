/*
 * Shows the end panel for three outcomes: a lost territory, an ended war, and a finished challenge
 * execution. Init either wires up at once or waits for GameMgr's InitializationComplete event.
 * Once wired, WarEnded brings the panel up through the GUI manager, and so does each territory's
 * OwnerChanged when territories can be lost. Each Set method fills the shield sprite and title and
 * picks which of the two content controllers is active. SetWar and SetRetoExecution also store a
 * command, which the close button runs once after returning to the "Canvas" GUI.
 */
using System;
using Midabex.Audio;
using Midabex.Happenings;
using Midabex.Model;
using static Midabex.Model.WarManager;
using Midabex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class CanvasFinalRetoController : GUIController
{
	public Image ImageEscudo;
	public Text  TextTitulo;
	public Button ButtonCerrar;
	public FinalContenidoDefaultController FinalContenidoDefaultController;
	public FinalContenidoBatallaController FinalContenidoBatallaController;

	/// <summary>
	/// Command taken from the war or challenge, run once by OnButtonPressed; null when there is
	/// nothing to run, and SetLostTerritory leaves it as it is.
	/// </summary>
	private SimulationCommand _finishCommand;
	/// <summary>
	/// Object of the challenge component passed to SetRetoExecution, destroyed on close; SetWar
	/// clears it.
	/// </summary>
	private GameObject _gameObjectToDestroy;

	/// <summary>
	/// Event wiring happens before the field checks, so handlers may already be attached even if a
	/// check fails. The &amp;&amp; chain short-circuits, so the child controllers' Init runs only
	/// when every field check passes.
	/// </summary>
	public override bool Init()
	{
		if (GameMgr.Instance.Initialized) {
			Initialize();
		} else {
			GameMgr.Instance.InitializationComplete+=InstanceOnInitializationComplete;
		}

		return base.Init() &&
		       CheckCampo(ImageEscudo, "ImageEscudo") &&
		       CheckCampo(TextTitulo, "TextTitulo") && 
		       CheckCampo(ButtonCerrar, "ButtonCerrar") && 
		       CheckCampo(FinalContenidoDefaultController, "FinalContenidoDefaultController") &&
		       CheckCampo(FinalContenidoBatallaController, "FinalContenidoBatallaController") && 
		       FinalContenidoDefaultController.Init() &&
		       FinalContenidoBatallaController.Init();
	}

	private void InstanceOnInitializationComplete(object sender, EventArgs eventArgs)
	{
		Initialize();
	}

	private void Initialize()
	{
		// Detaches the deferred handler so it runs once; on the direct path from Init nothing was
		// attached.
		GameMgr.Instance.InitializationComplete-=InstanceOnInitializationComplete;
		SimulationModel simulation = GameMgr.Instance.GameModel.Simulation;
		simulation.WarEnded += SimulationOnWarEnded;
		// WarEnded is always subscribed, but territory handlers only when the simulation allows
		// losing territories.
		if(!simulation.CanLoseTerritories)return;
		foreach (Territory territory in simulation.Territories) {
			territory.OwnerChanged += TerritoryOnOwnerChanged;
		}
	}

	private void TerritoryOnOwnerChanged(object sender, PropertyChangedEventArgs<bool> args)
	{
		// OwnerChanged carries a bool, and only a change to false counts as a loss, so gaining a
		// territory does not open the panel.
		bool territoryLost = args.NewValue == false;
		if (!territoryLost) return;
		Territory territory = (Territory) sender;
		SetLostTerritory(territory);
		// Content is filled before the panel becomes the current GUI.
		GameMgr.Instance.GUIManager.SetCurrentGUI(gameObject);
	}

	private void SimulationOnWarEnded(object sender, WarEventArgs args)
	{
		SetWar(args.War);
		GameMgr.Instance.GUIManager.SetCurrentGUI(gameObject);
	}

	public void SetLostTerritory(Territory territory)
	{
		ImageEscudo.sprite = ResourcesHelper.GetEscudoRetoSprite(GameHappeningDescription.EnmHappeningPolicy.Batalla);
		// A missing key is coalesced to an empty format, so the title becomes empty instead of
		// string.Format throwing on null.
		TextTitulo.text = string.Format(LanguageManager.Instance.GetTextValue("Game.TerritoryLost.Titulo") ?? string.Empty, LanguageManager.Instance.GetTerritoryName(territory));

		ButtonCerrar.interactable = true;

		FinalContenidoDefaultController.SetLostTerritory(territory);
		FinalContenidoDefaultController.gameObject.SetActive(true);
		FinalContenidoBatallaController.gameObject.SetActive(false);
	}

	public void SetWar(War war)
	{
		_gameObjectToDestroy = null;
		_finishCommand = war.GetCommand();
		ImageEscudo.sprite = ResourcesHelper.GetEscudoRetoSprite(GameHappeningDescription.EnmHappeningPolicy.Batalla);

		string city = TerritoryCities.GetRandomCity(war.Territorio);
		// The title key ends with the war state's name, e.g. Won gives "Game.War.End.Titulo.Won".
		TextTitulo.text = RetoHelper.PersonalizaCon(
			LanguageManager.Instance.GetTextValue("Game.War.End.Titulo." + war.State),
			war.Territorio,
			city);
		
		ButtonCerrar.interactable = true;

		FinalContenidoDefaultController.SetWar(war);
		FinalContenidoBatallaController.gameObject.SetActive(false);
		FinalContenidoDefaultController.gameObject.SetActive(true);
	}

	public void SetRetoExecution(RetoExecutionComponent retoExecutionComponent)
	{
		_gameObjectToDestroy = retoExecutionComponent.gameObject;
		RetoExecution retoExecution = retoExecutionComponent.RetoExecution;
		_finishCommand = retoExecution.GetCommand();
		// Uses the description's own icon when set, otherwise the shield for its happening policy.
		ImageEscudo.sprite = retoExecution.Description.DescriptionIcon == null ?
			ResourcesHelper.GetEscudoRetoSprite(retoExecution.Description.HappeningPolicy) : retoExecution.Description.DescriptionIcon;
		TextTitulo.text = retoExecution.Name;

		// LlenarHucha goals use the animated Batalla content and need the cast to
		// RetoLlenarHuchaExecution; the close button stays disabled until AnimationComplete
		// re-enables it.
		if (retoExecution.Description.Objetivo.Objetivo == GameChallengueGoal.GoalType.LlenarHucha) {
			ButtonCerrar.interactable = false;
			// Subscribed before SetRetoExecution, because that call starts the animation.
			FinalContenidoBatallaController.AnimationComplete += FinalContenidoBatallaControllerOnAnimationComplete;
			FinalContenidoBatallaController.SetRetoExecution((RetoLlenarHuchaExecution) retoExecution);
			FinalContenidoDefaultController.gameObject.SetActive(false);
			FinalContenidoBatallaController.gameObject.SetActive(true);
		} else {
			ButtonCerrar.interactable = true;

			FinalContenidoDefaultController.SetRetoExecution(retoExecution);
			FinalContenidoDefaultController.gameObject.SetActive(true);
			FinalContenidoBatallaController.gameObject.SetActive(false);
		}
	}

	private void FinalContenidoBatallaControllerOnAnimationComplete(object sender, EventArgs eventArgs)
	{
		// Detached on first completion so repeated challenges do not stack handlers.
		FinalContenidoBatallaController.AnimationComplete -= FinalContenidoBatallaControllerOnAnimationComplete;
		ButtonCerrar.interactable = true;
	}

	public void OnButtonPressed()
	{
		if(_gameObjectToDestroy != null) {
			Destroy(_gameObjectToDestroy.gameObject);
		}
		// The GUI is switched back before the command runs.
		GUIManager.Instance.CurrentGUIName = "Canvas";
		if (_finishCommand != null) { 
			// The field is cleared before executing, so a second press or a re-entrant call from
			// the command cannot run it again.
			SimulationCommand finishCommand = _finishCommand;
			_finishCommand = null;
			GameMgr.Instance.GameModel.Simulation.ExecuteCommand(finishCommand);
		}
	}
}
