/*
 * Two story-posting components fill their post templates with the result of the mission just
 * played; one is built on the action base and one on the button base. The pre-action hook reads
 * the mission name into a field, and for a finished game also its stars, points and a localized
 * difficulty alias. The format hooks then read those fields, so the hook must run first, as the
 * base DoAction and doAction make it do. Every post links to the app website, whatever URL was
 * configured.
 */
using Midabex.Util;
using UnityEngine;
using Assets.Scripts.Social;
using SmartLocalization;

namespace Assets.Scripts.Social
{
    public class EndMissionPostStoryActionComponent : PostStoryActionComponent
    {
        private int _estrellas;
        private int _puntos;
        private string _modoJuego;
        private string _mision;

        protected override void PreDoAction() {
            base.PreDoAction();

            // A name of the form '12. Name' loses its numbering: its first space follows a '.', so
            // only the text after that space, 'Name', is kept. A name with no space (IndexOf gives
            // -1) or one that starts with a space stays whole.
            _mision = GameMgr.Instance.GameModel.Configuration.Nombre;
            int indice = _mision.IndexOf(" ");
            if(indice > 0 && _mision[indice-1] == '.') {
                _mision = _mision.Substring(indice+1);
            }
            if(GameFinishController.Instance != null && GameFinishController.Instance.GameFinished) {
                FinPartidaDescription fin = GameFinishController.Instance.FinPartidaDescription;
                _estrellas = fin.Estrellas;
                _puntos = fin.Puntos;
                _modoJuego = LanguageManager.Instance.GetDificultadSocialAlias(GameMgr.Instance.Dificultad);
            }
        }

        protected override string FormatMessage(string message)
        {
            return Format(message);
        }

        protected override string FormatStoryName(string message)
        {
            return Format(message);
        }

        protected override string FormatStoryCaption(string message)
        {
            return Format(message);
        }

        protected override string FormatStoryUrl(string url)
        {
            return Constants.APP_WEBSITE;
        }

        /// <summary>
        /// {0} is stars, {1} points, {2} the mission name and {3} the difficulty alias. Until a
        /// finished game is read these are 0, 0 and null, and null prints as empty. An empty
        /// template gives null.
        /// </summary>
        private string Format(string template) {
            if(string.IsNullOrEmpty(template))
                return null;
            return string.Format(template, _estrellas, _puntos, _mision, _modoJuego);
        }
    }
}


namespace Assets.Scripts.Social {
    /// <summary>
    /// Same behaviour for the button-based base, whose hooks use lowercase names.
    /// </summary>
    public class EndMissionPostStoryComponent : PostStoryComponent {
        private int estrellas;
        private int puntos;
        private string modoJuego;
        private string mision;

        protected override void preDoAction() {
            base.preDoAction();

            mision = GameMgr.Instance.GameModel.Configuration.Nombre;
            int indice = mision.IndexOf(" ");
            if(indice > 0 && mision[indice-1] == '.') {
                mision = mision.Substring(indice+1);
            }
            if(GameFinishController.Instance != null && GameFinishController.Instance.GameFinished) {
                FinPartidaDescription fin = GameFinishController.Instance.FinPartidaDescription;
                estrellas = fin.Estrellas;
                puntos = fin.Puntos;
                modoJuego = LanguageManager.Instance.GetDificultadSocialAlias(GameMgr.Instance.Dificultad);
            }
        }

        protected override string formatMessage(string message) {
            return format(message);
        }

        protected override string formatStoryName(string message) {
            return format(message);
        }

        protected override string formatStoryCaption(string message) {
            return format(message);
        }

        protected override string formatStoryUrl(string url) {
            return Constants.APP_WEBSITE;
        }

        private string format(string template) {
            if(string.IsNullOrEmpty(template))
                return null;
            return string.Format(template, estrellas, puntos, mision, modoJuego);
        }
    }
}
