/*
 * Fills the end-of-mission screen from a FinPartidaDescription. It also stops the war music, shows
 * contest information, reports the result to analytics, saves the progress record and notifies
 * achievements. Init must run before SetState, because SetState reads the cached language manager
 * and the sub-panels that Init checks and initialises.
 */
using System;
using System.Linq;
using Assets.Scripts.Analytics;
using Midabex.Audio;
using Midabex.Configuration;
using Midabex.Model;
using Midabex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class CanvasFinalController : GUIController
{
    public Text TextTitulo;
    public Text TextObjetivos;
    public PanelEstrellasController PanelEstrellasController;
    public PanelMultiplierController PanelMultiplierController;
    public Text TextPuntos;

    public CanvasContestFinalController CanvasContestFinalController;


    private LanguageManager _languageManager;


    public override bool Init()
    {
        _languageManager = LanguageManager.Instance;
        
        return base.Init() &&
            CheckCampo(TextTitulo, "TextTitulo") &&
            CheckCampo(TextObjetivos, "TextObjetivos") &&
            CheckCampo(PanelEstrellasController, "PanelEstrellasController") &&
            PanelEstrellasController.Init() &&
            CheckCampo(PanelMultiplierController, "PanelMultiplierController") &&
            PanelMultiplierController.Init() &&
            CheckCampo(CanvasContestFinalController, "CanvasContestFinalController");
    }

    void OnEnable()
    {
        DalteVexSoundManager.Instance.StopWarMusic();

        CanvasContestFinalController.ShowContestInfo();
    }
    

    public void SetState(FinPartidaDescription finPartida)
    {
        EnmDificultad dificultad = GameMgr.Instance.Dificultad;
        RoundConfiguration configuration = GameMgr.Instance.GameModel.Configuration;

        MidabexAnalyticsController.Instance.SendMissionEnded(dificultad, configuration.name, finPartida.Puntos, finPartida.Estrellas);

        // The title key ends in Victoria or Derrota according to Exito.
        TextTitulo.text = _languageManager.GetTextValue("Game.Fin.Titulo." + (finPartida.Exito?"Victoria": "Derrota"));
        TextObjetivos.text = finPartida.Explicacion;

        PanelEstrellasController.SetStars(finPartida.Estrellas);

        // Only the filter's bool result is used; the multiplier value written by the out argument
        // is discarded.
        float multiplier;
        // Keeps only the used characters that report a score multiplier for the current epoch;
        // these are shown on the multiplier panel.
        var personajes = GameMgr.Instance.GameConfiguration.Personajes.Usados
            .Where(personaje => personaje.GetScoreMultiplier(GameMgr.Instance.CurrentEpochData.Id, out multiplier))
            .ToList();

        PanelMultiplierController.SetPersonajes(personajes);

        // The localized Score text is used as the format string, with Puntos as argument 0.
        TextPuntos.text = String.Format(_languageManager.GetTextValue("Game.Fin.Score"), finPartida.Puntos);        
        
        if (finPartida.Exito)
        {
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.MissionAccomp);            
        }
        else
        {
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.MissionFailed);  
        }

        // The record is saved under the next mission configuration, while analytics above used the
        // current one.
        var roundConfiguration = GameMgr.Instance.NextMissionConfiguration;

        GameProgressController.Instance.setRecord(roundConfiguration, GameMgr.Instance.Dificultad, finPartida.Exito, finPartida.Puntos);
        AchievementController.Instance.CampanyaTerminada(finPartida.Puntos);
    }
}

/// <summary>
/// Result of a finished mission: success flag, explanation text, star count, points and finish
/// time. SetState reads everything except FinishTime.
/// </summary>
public class FinPartidaDescription
{
    public bool Exito;
    public String Explicacion;
    public int Estrellas;
    public int Puntos;
    public DateTime FinishTime;

}
