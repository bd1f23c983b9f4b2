/*
 * Holds parameterless methods, each playing one fixed Fx through the DalteVexSoundManager
 * instance, so they can be hooked to events that call a method with no arguments.
 */
using UnityEngine;

namespace Midabex.Audio
{
    public class PlayEffect : MonoBehaviour
    {

        public void ButtonNormal()
        {
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonNormal);
        }

        public void ButtonNormal2()
        {
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonNormal2);
        }

        public void ButtonStartWar()
        {
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonWar);
        }

        public void ButtonPeace()
        {
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonPeace);
        }

        public void ButtonQuit()
        {
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonQuit);
        }

        public void OpenPolitics()
        {
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.PoliticsOpen);
        }

        public void ShowPoliciesWindow()
        {
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonPolicies);
        }
		
        public void ShowStatisticsWindow()
        {
            // The statistics window uses the same ButtonPolicies sound.
            ShowPoliciesWindow();
        }

        public void ButtonPay()
        {
            // PlayFX may swap this for ButtonPay2 or ButtonPay3 at random.
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonPay);
        }

        public void ButtonPayShort()
        {
            // ButtonPay4 is outside PlayFX's random pay set, so this sound never varies.
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonPay4);
        }

        public void ButtonPlay()
        {
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ButtonPlayMission);
        }

        public void ButtonMostrarDespacho()
        {
            // Plays the ChallengeDisplay effect.
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.ChallengeDisplay );
        }

        private void Play(DalteVexSoundManager.Fx fx)
        {
            DalteVexSoundManager.Instance.PlayFX(fx);
        }
    }

}
