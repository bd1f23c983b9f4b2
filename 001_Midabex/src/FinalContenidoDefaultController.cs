/*
 * Fills the default content area of the end panel with a picture, main text, result line and
 * consequences for a lost territory, a finished challenge or an ended war. Each setter builds
 * localized keys from the outcome, either the finish type or the war end state. Each also plays a
 * matching sound effect, except for peace, which plays none. Init treats the text and image
 * references as required and the four sprites as optional, logging a warning for each missing
 * sprite.
 */
using System.Linq;
using Midabex.Audio;
using Midabex.Happenings;
using Midabex.Model;
using static Midabex.Model.WarManager;
using Midabex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class FinalContenidoDefaultController : GUIController
{
	public Image ImageDescripcion;
	public Text  TextGlobal;
	public Text  TextResultado;
	public Text  TextObjetivos;

	[Tooltip("Sprite que se mostrará cuando un reto tiene éxito")]
	[Header("Sprites")]
	public Sprite SpriteSuccess;
	[Tooltip("Sprite que se mostrará cuando el reto o guerra falla")]
	public Sprite SpriteFailure;
	[Tooltip("Sprite que se mostrará al firmar la paz en una guerra")]
	public Sprite SpritePeace;
	[Tooltip("Sprite que se mostrará al ganar una guerra")]
	public Sprite SpriteWonWar;

	/// <summary>
	/// UnityEngine.Object's implicit bool is false for both null and destroyed objects, so !field
	/// catches either.
	/// </summary>
	public override bool Init()
	{
		if(!ImageDescripcion){
			GameObjectChecker.DestroyComponent(this, "No has asignado el ImageDescripcion en " + name + ".");
		}

		if(!TextGlobal){
			GameObjectChecker.DestroyComponent(this, "No has asignado el TextGlobal en " + name + ".");
		}

		if(!TextResultado){
			GameObjectChecker.DestroyComponent(this, "No has asignado el TextResultado en " + name + ".");
		}

		if(!TextObjetivos){
			GameObjectChecker.DestroyComponent(this, "No has asignado el TextObjetivos en " + name + ".");
		}


		// Sprites are optional: a missing one only logs a warning.
		if(!SpriteSuccess){
			GameMgr.Warning("No has asignado el SpriteSuccess en " + name + ". No se va a mostrar. ");
		}

		if(!SpriteFailure){
			GameMgr.Warning("No has asignado el SpriteFailure en " + name + ". No se va a mostrar. ");
		}

		if(!SpritePeace){
			GameMgr.Warning("No has asignado el SpritePeace en " + name + ". No se va a mostrar. ");
		}

		if(!SpriteWonWar){
			GameMgr.Warning("No has asignado el SpriteWonWar en " + name + ". No se va a mostrar. ");
		}



		// Returns true even when a required reference is missing; those cases are reported through
		// DestroyComponent instead.
		return true;
	}

	public void SetLostTerritory(Territory territory)
	{
		LanguageManager localization = LanguageManager.Instance;
		
		ImageDescripcion.sprite = SpriteFailure;

		// Each of the three texts is a format string with the territory name as {0}. A missing key
		// becomes empty text rather than a Format exception.
		TextGlobal.text = string.Format(localization.GetTextValue("Game.TerritoryLost.MainText") ?? string.Empty, localization.GetTerritoryName(territory));
		TextResultado.text = string.Format(localization.GetTextValue("Game.TerritoryLost.Resultado") ?? string.Empty, localization.GetTerritoryName(territory));
		TextObjetivos.text = string.Format(localization.GetTextValue("Game.TerritoryLost.Objetivo") ?? string.Empty, localization.GetTerritoryName(territory));
		
		DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ChallengeFail);
	}


	public void SetRetoExecution(RetoExecution retoExecution)
	{
		LanguageManager localization = LanguageManager.Instance;

		RetoExecution.EnmFinishType finishType = retoExecution.State;
		bool success = finishType == RetoExecution.EnmFinishType.Success;
		ImageDescripcion.sprite = success ? SpriteSuccess : SpriteFailure;

		// The main text key ends with the finish type's name, e.g. Success gives
		// "Game.Retos.MainText.Success".
		TextGlobal.text = localization.GetTextValue("Game.Retos.MainText." + finishType);
		string textTitulo=string.Empty;
		string textObjetivos=string.Empty;
		// The header and list appear only for the outcome that happened, and only when that
		// outcome's list is not empty; otherwise both stay empty. For example, a failure with
		// results x and y gives the Game.Retos.Failure text and " - x\n - y\n".
		if (success && retoExecution.Description.SuccessList.list.Count != 0) {
			textTitulo = localization.GetTextValue("Game.Retos.Success");
			textObjetivos = localization.GetResultList(retoExecution.Description.SuccessList, retoExecution)
				.Aggregate(string.Empty, 
					(current, newString) => current + (" - " + newString + "\n"));
		} else if (!success && retoExecution.Description.FailureList.list.Count != 0) {
			textTitulo = localization.GetTextValue("Game.Retos.Failure");
			textObjetivos = localization.GetResultList(retoExecution.Description.FailureList, retoExecution)
				.Aggregate(string.Empty, 
					(current, newString) => current + (" - " + newString + "\n"));
		}
		// The sound follows success even when the list is empty.
		if(success){
			DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ChallengeSuccess);
		}else{
			DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ChallengeFail);
		}
		
		TextResultado.text = textTitulo;
		TextObjetivos.text = textObjetivos;
	}

	public void SetWar(War war)
	{
		LanguageManager localization = LanguageManager.Instance;

		War.WarEndState warEndState = war.State;
		// A random city of the territory is substituted, along with the territory, by
		// RetoHelper.PersonalizaCon.
		string city = TerritoryCities.GetRandomCity(war.Territorio);
		TextGlobal.text = RetoHelper.PersonalizaCon(localization.GetTextValue("Game.War.End.MainText." + warEndState), war.Territorio, city);

		// Colour and picture follow the end state: red with the failure sprite for Lost, green
		// with the won-war sprite for Won, and dark blue with the peace sprite for Peace. Any
		// state not listed leaves the result text and picture unchanged.
		switch (warEndState) {
			case War.WarEndState.Lost:
				TextResultado.text = "<color='red'>" + localization.GetTextValue("Game.War.End.Result." + warEndState) + "</color>";
				ImageDescripcion.sprite = SpriteFailure;

				DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.WarFail);
				break;
			case War.WarEndState.Won:
				TextResultado.text = "<color='green'>" + localization.GetTextValue("Game.War.End.Result." + warEndState) + "</color>";
				ImageDescripcion.sprite = SpriteWonWar;

				DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.WarSuccess);
				break;
			// Peace plays no sound effect.
			case War.WarEndState.Peace:
				TextResultado.text = "<color='darkblue'>" + localization.GetTextValue("Game.War.End.Result." + warEndState) + "</color>";
				ImageDescripcion.sprite = SpritePeace;
				break;
		}

		// The consequence text is set for every state from a key ending in the state name.
		TextObjetivos.text = localization.GetTextValue("Game.War.End.Consecuencia." + warEndState);
	}
}
