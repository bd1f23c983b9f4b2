/*
 * End-of-mission screenshot post whose text carries a salted hash of the score. The base DoAction
 * runs PreDoAction first, which stores the cleaned mission name and the configuration's name, plus
 * stars, points, finish time and difficulty alias for a finished game. FormatMessage fills {0}–{4}
 * with stars, points, mission name, alias and configuration name. It then appends a newline and
 * the Base64 hash of configuration name, difficulty, points and finish time.
 */
using Midabex.Util;
using UnityEngine;
using Assets.Scripts.Social;
using SmartLocalization;

public class EndMissionPostScreenshotComponent : PostScreenshotActionComponent {
    private int _estrellas;
    private int _puntos;
    private string _modoJuego;
    private string _mision;
    private string _misionName;
    private HashDateTime _finishTime;
    
    protected override void PreDoAction() {
        base.PreDoAction();
        
        _misionName = GameMgr.Instance.GameModel.Configuration.name;
        _mision = GameMgr.Instance.GameModel.Configuration.Nombre;
        int indice = _mision.IndexOf(" ");
        if(indice > 0 && _mision[indice-1] == '.') {
            _mision = _mision.Substring(indice+1);
        }
        if(GameFinishController.Instance != null && GameFinishController.Instance.GameFinished) {
            FinPartidaDescription fin = GameFinishController.Instance.FinPartidaDescription;
            _estrellas = fin.Estrellas;
            _puntos = fin.Puntos;
            _finishTime = fin.FinishTime;
            _modoJuego = LanguageManager.Instance.GetDificultadSocialAlias(GameMgr.Instance.Dificultad);
        }
    }

    protected override string FormatMessage(string message)
    {
        ScoreHash scoreHash = new ScoreHash()
        {
            CampaignName = GameMgr.Instance.GameModel.Configuration.name,
            Dificultad = GameMgr.Instance.Dificultad,
            Score = _puntos,
            DateTime = _finishTime
        };
        string hashBase64 = HashHelper.HashObjectToBase64(scoreHash, HashHelper.MessageSalt);
        string filtrado = string.IsNullOrEmpty(message) ?
            string.Empty : string.Format(message, _estrellas, _puntos, _mision, _modoJuego, _misionName);
        string result = filtrado + '\n' + hashBase64;

        if(Provider != SocialDataComponent.SocialProvider.Twitter) {
            return result;
        }
        
        // On Twitter the text is capped at 116 characters; a hash longer than that on its own
        // produces an empty post.
        if(hashBase64.Length > 116) {
            GameMgr.Error("El hash ocupa más de 116 caracteres");
            return string.Empty;
        }
        
        if(result.Length <= 116) {
            return result;
        }
        
        // The second try puts the hash first; if the text is still too long, the cut drops its end
        // and keeps the hash. With a 44-character hash and 100 characters of text, 145 characters
        // become the hash, a space and the first 71 text characters.
        result = hashBase64 + ' ' + filtrado;
        if(result.Length <= 116) {
            return result;
        }
        
        GameMgr.Warning("Recortando Tweet");
        return result.Substring(0, 116);
    }
}
