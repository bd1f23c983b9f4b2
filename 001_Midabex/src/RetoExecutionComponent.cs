/*
 * UI tile for one running challenge. Once it is given a RetoExecution, it advances it every frame
 * with the simulation's time delta and mirrors its progress and elapsed time on two fill bars.
 * When the challenge finishes, it hands itself to the final-result canvas. RetosMgr injects the
 * two canvas references after instantiation, which is why they are checked in Start rather than in
 * Awake.
 */
using Midabex.Audio;
using Midabex.Happenings;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

public class RetoExecutionComponent : MonoBehaviour
{
	public Image RetoButtonImage;
	public Image BarraTiempoImage;
	public Image BarraObjetivoImage;
	[HideInInspector]
	public CanvasInfoRetoController CanvasInfoRetoController;
	[HideInInspector]
	public CanvasFinalRetoController CanvasFinalRetoController;

	private Midabex.Model.TimeManagement _timeManagement;
	private RetoExecution _retoExecution;

	public RetoExecution RetoExecution
	{
		get
		{
			return _retoExecution;
		}
		set
		{ 
			// Assigning the same execution again is ignored. Otherwise the finish subscription
			// moves from the old execution to the new one, so only one challenge is listened to.
			// The icon falls back to a per-policy sprite, and both bars are filled at once so they
			// are correct before the first Update.
			if (_retoExecution == value)
			{
				return;
			}
			
			if(_retoExecution!=null)
			{
				_retoExecution.RetoFinishCondition -= RetoExecutionOnRetoFinishCondition;
			}

			_retoExecution = value;

			if (_retoExecution != null)
			{
				_retoExecution.RetoFinishCondition += RetoExecutionOnRetoFinishCondition;

				if (_retoExecution.Description.Icon != null)
					RetoButtonImage.sprite = _retoExecution.Description.Icon;
				else
					RetoButtonImage.sprite = ResourcesHelper.GetRetoSprites(_retoExecution.Description.HappeningPolicy);

				BarraObjetivoImage.fillAmount = _retoExecution.GetObjectivePercent();
				BarraTiempoImage.fillAmount = 1 - _retoExecution.GetTimeRemainingPercent();
			}
		}
	}

	public RetoExecution.EnmFinishType FinishType
	{
		get
		{
			return _retoExecution.State;
		}
	}

	private void Awake()
	{
		if (!RetoButtonImage)
		{
			GameObjectChecker.DestroyComponent(this, "No has asignado el RetoButtonImage en " + name + ".");
		}
		if (!BarraTiempoImage)
		{
			GameObjectChecker.DestroyComponent(this, "No has asignado el BarraTiempoImage en " + name + ".");
		}
		if (!BarraObjetivoImage)
		{
			GameObjectChecker.DestroyComponent(this, "No has asignado el BarraObjetivoImage en " + name + ".");
		}
	}

	private void Start()
	{
		if (!CanvasInfoRetoController)
		{
			GameObjectChecker.DestroyComponent(this, "No has asignado el CanvasInfoRetoController en " + name + ".");
		}
		if (!CanvasFinalRetoController)
		{
			GameObjectChecker.DestroyComponent(this, "No has asignado el CanvasFinalRetoController en " + name + ".");
		}
		_timeManagement = GameMgr.Instance.GameModel.Simulation.TimeManagement;
	}
	
	private void Update()
	{
		// Nothing happens until an execution is set. The delta comes from the simulation's
		// TimeManagement, not from Unity's frame time.
		if (_retoExecution == null)
		{
			return;
		}
		_retoExecution.Update(_timeManagement.Delta);
		UpdateRetoData();
	}
	
	private void UpdateRetoData()
	{
		BarraObjetivoImage.fillAmount = _retoExecution.GetObjectivePercent();
		// The time bar fills as time runs out; 30% remaining shows as 0.7.
		BarraTiempoImage.fillAmount = 1 - _retoExecution.GetTimeRemainingPercent();
	}

	/// <summary>
	///     El reto ha terminado o porque ha llegado el plazo o porque se ha cumplido su objetivo.
	/// </summary>
	private void RetoExecutionOnRetoFinishCondition(object sender, RetoExecution.RetoFinishConditionEventArgs args)
	{
		// Unsubscribing and disabling the component stop later Update calls from advancing the
		// finished challenge. The bars are refreshed once so they show the final state.
		_retoExecution.RetoFinishCondition -= RetoExecutionOnRetoFinishCondition;
		UpdateRetoData();
		enabled = false;
		CanvasFinalRetoController.SetRetoExecution(this);
		GUIManager.Instance.SetCurrentGUI(CanvasFinalRetoController.gameObject);
	}
	
	public void ShowRetoInfo()
	{
		CanvasInfoRetoController.SetReto(_retoExecution);
		GameMgr.Instance.GUIManager.CurrentGUIName = CanvasInfoRetoController.name;
		DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ChallengeDisplay);
	}
}
