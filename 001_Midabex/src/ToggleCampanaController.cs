/*
 * One mission toggle in the campaign menu. SetMision shows the mission name, difficulty label and
 * background, score and earned stars for the current difficulty. Enabled locks or unlocks the
 * toggle and shows or hides a lock icon. Turning the toggle on selects the mission with a click
 * sound, or starts the game on a quick second turn-on. CampaignMenuController must be assigned by
 * other code before Start, or this component destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Midabex.Audio;
using Midabex.Util;
using Midabex.Configuration;
using Midabex.Model;
using SmartLocalization;

[RequireComponent(typeof(Toggle))]
public class ToggleCampanaController : GUIController {

    public Text MainLabel;
    public Image ImageDificultad;
    public Text TextDificultad;
    public PanelLogrosController PanelLogrosController;
    public Text TextPuntos;
    public Image ImageLock;

    [HideInInspector]
    public CampaignMenuController CampaignMenuController;


    RoundConfiguration _mision;
    Toggle _toggle;


    #region Unity Override

    public override bool Init() {
        
        _toggle = GetComponent<Toggle>();
    
        return base.Init() && CheckCampo(MainLabel, "MainLabel") && CheckCampo(ImageDificultad, "ImageDificultad") &&
               CheckCampo(TextDificultad, "TextDificultad") && CheckCampo(PanelLogrosController, "PanelLogrosController") &&
               CheckCampo(ImageLock,"ImageLock") && CheckCampo(TextPuntos,"TextPuntos") &&
               PanelLogrosController.Init();
               
    }


    void Start() {
        if(CampaignMenuController == null) {
            GameObjectChecker.DestroyComponent(this, "No has asignado el CampaignMenuController en " + name + ".");
        }
    }
    #endregion

    #region OnButtonClicked
    
    /// <summary>
    /// Tick count of the previous turn-on after masking, reset to 0 when the toggle turns off.
    /// </summary>
    private int lastClick=0;
    bool _muted;

    public void mute(){
        _muted=true;
    }
      
    public void unmute(){
        _muted=false;
    }

    public void OnButtonClicked(bool state) {
        if(state) {
            var now = System.Environment.TickCount;
            // Hack not to stop if the clock overflows.
            const int maxInterval = int.MaxValue;
            // Adding int.MaxValue and masking with it keeps the value in 0..int.MaxValue after the
            // tick counter wraps negative: -10 becomes int.MaxValue - 10. Positive counts come out
            // one lower under unchecked overflow, e.g. 100 becomes 99.
            now += maxInterval;
            now &= maxInterval;

            // Only a turn-on within 500 ms of the previous one, with a mission already chosen,
            // starts the game. Otherwise the mission is selected and, unless muted, a sound plays.
            if(Mathf.Abs(now-lastClick)<500 && CampaignMenuController.hasMission()) {
                // This is a double click. We start directly
                CampaignMenuController.StartGame();
            } else {
                CampaignMenuController.SetCurrentMision(_mision);
                if (!_muted){
                DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonNormal2);}
            }
            lastClick = now;
        } else {
            lastClick = 0;
        }
    }

    #endregion

    #region SetMision
    
    public void SetMision(RoundConfiguration mision) {
        _mision = mision;
        // Tutorial missions use background sprite 0 and the tutorial label instead of the current
        // difficulty's.
        if (_mision.EsTutorial) {
            TextDificultad.text = LanguageManager.Instance.GetTextValue("Enum.Dificultad.Tutorial");
            ImageDificultad.sprite = ResourcesHelper.GetLogrosCampanaFondoSprite(0);
        } else {
            TextDificultad.text = LanguageManager.Instance.GetTextValue("Enum.Dificultad." + GameMgr.Instance.Dificultad);
            ImageDificultad.sprite = ResourcesHelper.GetLogrosCampanaFondoSprite(GameMgr.Instance.Dificultad);
        }
        var puntuacion = _mision.GetPuntuacion(GameMgr.Instance.Dificultad);
        // A score of 0 hides the points label entirely.
        if (puntuacion == 0) {
            TextPuntos.enabled = false;
        } else {
            TextPuntos.enabled = true;
            TextPuntos.text = puntuacion.ToString();
        }
        UpdateText(mision);
        var estrellasGanadas = mision.GetEstrellas(GameMgr.Instance.Dificultad);
        PanelLogrosController.SetEstrellas(estrellasGanadas);
    }

    #endregion

    #region Función UpdateText

    void UpdateText(RoundConfiguration mision) {
        MainLabel.text = mision.Nombre;
    }

    #endregion

    #region Bloquear toggle

    public bool Enabled {
        get { return _toggle.interactable; }
        set {
            _toggle.interactable = value;
            ImageLock.gameObject.SetActive(value==false);
        }
    }
    
    #endregion

}
