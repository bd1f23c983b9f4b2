/*
 * One period toggle in the campaign menu. Awake destroys the component if CampaignMenuController
 * or the Label child's Text is missing. SetPeriodo shows the period's name and enables the toggle;
 * for null it disables it with an "update the app" or "coming soon" label. Turning it on selects a
 * different period with a click sound. Activate turns it on from code, optionally silent.
 */
using UnityEngine;
using UnityEngine.UI;
using Midabex.Audio;
using Midabex.Configuration;
using Midabex.Util;

[RequireComponent(typeof(Toggle))]
public class TogglePeriodoController : MonoBehaviour {

    public CampaignMenuController CampaignMenuController;

    Text _labelText;
    Periodo _periodo;
    Toggle _toggle;
    bool _muted;

    void Awake() {
        if (!CampaignMenuController) {
            GameObjectChecker.DestroyComponent(this, "No has asignado el CampaignMenuController en " + name + ".");
        }
        var label = GameObjectChecker.CheckChild(this, "Label", GameObjectChecker.FailAction.DestroyComponent);
        _labelText = GameObjectChecker.CheckComponent<Text>(label, this, GameObjectChecker.FailAction.DestroyComponent);
        _toggle = GameObjectChecker.CheckComponent<Toggle>(this, GameObjectChecker.FailAction.DoNothing);
    }

    #region Actualizar rotulo

    public void SetPeriodo(Periodo periodo, bool milestoneSuperado = false) {
        _periodo = periodo;
        if(periodo != null) {
            _labelText.text = periodo.Nombre;
            _toggle.interactable = true;
        } else {
            string rotulo;
            if(milestoneSuperado) {
                rotulo = "GUI.Misiones.ActualizaLaApp";
            } else {
                rotulo = "GUI.Misiones.Proximamente";
            }
            _labelText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(rotulo);
            _toggle.interactable = false;
        }
    }

    #endregion

    #region Seleccionar Toggle

    public void OnButtonClick(bool state) {
        if (state && CampaignMenuController.GetCurrentPeriodo() != _periodo) {
            CampaignMenuController.SetCurrentPeriodo(_periodo);
            if (!_muted){
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonNormal);
            }
        }
    }

    /// <summary>
    /// If OnButtonClick is bound to the toggle's value-changed event, it runs during the isOn
    /// assignment. That is why _muted is set only around that assignment and then restored.
    /// </summary>
    public void Activate(bool muted = false) {
        var muting = _muted;
        _muted = muted;
        _toggle.isOn = true;
        _muted = muting;
    }

    #endregion

}
