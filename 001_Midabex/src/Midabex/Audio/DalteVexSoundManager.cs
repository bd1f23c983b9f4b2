/*
 * Sound front end kept as a single instance: it picks background music by the loaded scene,
 * switches to war or fire music on request, and plays named effects. All sound goes through an
 * AudioManager built in Awake. If either player prefab is missing, none is built and the music,
 * mute and effect methods return without playing. Effects are looked up by the Fx value's position
 * in FxTracks, and some values are swapped at random for a variant. Scene and war music use
 * channel 1 and the fire loop uses channel 2, so fire plays over the scene music.
 */
using System.Collections.Generic;
using Midabex.Util;
using UnityEngine;
using System;
using Object = UnityEngine.Object;


namespace Midabex.Audio
{
    public class DalteVexSoundManager : MonoBehaviour
    {
        /// <summary>
        /// Play indexes FxTracks.tracks by each value's numeric position, so the list must hold one
        /// entry per value in this same order.
        /// </summary>
        public enum Fx
        {
            ButtonNormal,
            ButtonKingdomIn,
            ButtonKingdomOut,
            TackOn,
            TackOff,
            TackTap,
            ChallengeOn,
            PopupOn,
            ButtonQuit,
            ButtonPay,
            ChallengeSuccess,
            ChallengeFail,
            ButtonWar,
            ButtonPeace,
            WarSuccess,
            WarFail,
            ChallengeDisplay,
            MissionAccomp,
            MissionFailed,
            StarOne,
            StarTwo,
            StarThree,
            DispatchIn,
            PoliticsOpen,
            ButtonPlayMission,
            ButtonNormal2,
            ButtonPolicies,
            PoliticsClose,
            ButtonPay2,
            ButtonPay3,
            ButtonPay4,
            TackTap2,
			KingdomAngry,
			KingdomLove,
			KingdomLoveCrash
        }

        private const string MENU_SCENE = "Menu";
        private const string GAME_SCENE = "Game";
        private const string MISSIONS_SCENE = "Misiones";

        public FxList FxTracks;

        public AudioClipAndVolume[] MenuMusicTracks;
        public AudioClipAndVolume[] MissionsMusicTracks;
        public AudioClipAndVolume[] GameMusicTracks;
        public AudioClipAndVolume[] WarMusicTracks;

        /// <summary> Prototipo del reproductor </summary>
        [Tooltip("Prototipo del objeto que reproduce la música ambiental")]
        public AudioClipPlayer AmbientPlayerPrefab;

        /// <summary> Prototipo del reproductor </summary>
        [Tooltip("Prototipo del objeto que reproduce los efectos")]
        public AudioClipPlayer FxPlayerPrefab;

        private static DalteVexSoundManager _instance;
        /// <summary>
        /// Logs an error and returns null before Awake has set an instance or after it is
        /// destroyed.
        /// </summary>
        public static DalteVexSoundManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    Debug.LogError("DalteVexSoundManager no instanciado.");
                    return null;
                }

                return _instance;
            }
        }
        
        /// <summary>
        /// Set while the fire loop plays, so per-frame calls to StartFireMusic don't restart it.
        /// </summary>
        private bool _fuegoSonando;
        private AudioManager audioManager;
        private HashSet<Fx> playingEffects = new HashSet<Fx>();

        protected void Awake()
        {
            // A second instance removes itself at once and leaves the first in place.
            if (_instance != null)
            {
                DestroyImmediate(this);
                return;
            }

            _instance = this;
            if (AmbientPlayerPrefab == null || FxPlayerPrefab == null)
            {
                Debug.LogWarning("DalteVexSoundManager: no has especificado alguno de los prefabs. No habra sonido.");
                return;
            }

            var soundPlayers = new GameObject();
            soundPlayers.transform.parent = transform;
            soundPlayers.name = "SoundPlayers";
            audioManager = new AudioManager(soundPlayers.transform, AmbientPlayerPrefab, FxPlayerPrefab);
        }

        protected void OnDestroy()
        {
            // Only the registered instance clears the static field; a destroyed duplicate leaves
            // it alone.
            if (this == _instance)
            {
                _instance = null;
            }
        }

        public void PlayFX(Fx effect)
        {
            // Example: a request for ButtonPay2 plays ButtonPay, ButtonPay2 or ButtonPay3 with
            // equal chance; ButtonPay4 is outside the set and always plays as itself.
            switch (effect)
            {
                case Fx.ButtonPay2:
                case Fx.ButtonPay3:
                case Fx.ButtonPay:
                    {
                        var efectos = new Fx[] { Fx.ButtonPay, Fx.ButtonPay2, Fx.ButtonPay3};
                        effect = efectos[UnityEngine.Random.Range(0, efectos.Length)];
                        break;
                    }
                case Fx.TackTap2:
                case Fx.TackTap:
                    {
                        var efectos = new Fx[] { Fx.TackTap, Fx.TackTap2};
                        effect = efectos[UnityEngine.Random.Range(0, efectos.Length)];
                        break;
                    }
                default:
                    { break; }
            }
            Play(effect);
        }

        private void Play(Fx effect)
        {
            if (audioManager != null)
            {
                // An entry without a clip logs and returns; a list shorter than the Fx value
                // throws.
                if (FxTracks.tracks[(int)effect].Audio == null)
                {
                    Debug.Log("Efecto " + effect + " sin audio configurado.");
                    return;
                }

                audioManager.PlayFx(FxTracks.tracks[(int)effect], 0, _ => playingEffects.Remove(effect));
            }
        }

        public void Start()
        {
            // No haremos caso al OnLevelWasLoaded de la primera escena.
            OnLevelWasLoaded();

            foreach (var elem in FxTracks.tracks)
            {
                // Loads every effect clip's data up front, because AudioManager.PlayFx skips clips
                // whose data isn't loaded yet.
                if (elem.Audio != null) elem.Audio.LoadAudioData();
            }
        }

        public void OnLevelWasLoaded()
        {
            // Menu plays one random looping track with no fade, and Game shuffles with a fade of
            // 3. Misiones loops a track only if any are set; otherwise the current music
            // continues. Other scenes leave the music unchanged.
            switch (Application.loadedLevelName)
            {
                case MENU_SCENE :
                    ChooseOneAndPlayInLoop(MenuMusicTracks, 0);
                    break;
                case GAME_SCENE :
                    PlayInShuffleMode(GameMusicTracks, 3);
                    break;
                case MISSIONS_SCENE:
                    if (MissionsMusicTracks != null && MissionsMusicTracks.Length > 0)
                    {
                        ChooseOneAndPlayInLoop(MissionsMusicTracks, 3);
                    }
                    break;
                default:
                    break;
            }
        }

        public void StartWarMusic()
        {
            // Replaces channel 1's scene music with a fade of 5; StopWarMusic brings the scene
            // music back by rerunning the scene choice.
            ChooseOneAndPlayInLoop(WarMusicTracks, 5);
        }

        public void StopWarMusic()
        {
            OnLevelWasLoaded();
        }

        public void StartFireMusic()
        {
            if (_fuegoSonando || audioManager == null) return;
            // The fire loop reuses the KingdomAngry effect's clip as channel 2 music, with a fade
            // of 1.
            if (FxTracks.tracks[(int)Fx.KingdomAngry].Audio == null) return;
            
            audioManager.PlayAmbientMusic(FxTracks.tracks[(int)Fx.KingdomAngry], 1, 2);
            _fuegoSonando = true;
        }

        public void StopFireMusic()
        {
            if (!_fuegoSonando) return;

            // Only reached after StartFireMusic has played, and that required an AudioManager.
            audioManager.StopAmbientMusic(1, 2);
            _fuegoSonando = false;
        }

        public void StopAmbientMusic(float fadeOut)
        {
            if (audioManager == null) return;
            audioManager.StopAmbientMusic(fadeOut,1);
        }

        private void ChooseOneAndPlayInLoop(AudioClipAndVolume[] tracks, float fadeIn)
        {
            if (audioManager == null) return;
            // With no tracks, channel 1 is stopped instead of leaving old music playing.
            if (tracks == null || tracks.Length==0)
            {
                audioManager.StopAmbientMusic(fadeIn,1);
                return;
            }

            var randomIndex = UnityEngine.Random.Range(0, tracks.Length);
            audioManager.PlayAmbientMusic(tracks[randomIndex], fadeIn,1);
        }

        private void PlayInShuffleMode(AudioClipAndVolume[] tracks, float fadeIn)
        {
            if (audioManager == null) return;
            if (tracks == null || tracks.Length==0)
            {
                audioManager.StopAmbientMusic(fadeIn,1);
                return;
            }
            
            audioManager.PlayAmbientMusic(tracks, fadeIn,1);
        }
			
        public void Mute(float fadeOut)
        {
            if (audioManager == null) return;
            audioManager.Mute(fadeOut);
        }

        public void Unmute(float fadeIn)
        {
            if (audioManager == null) return;
            audioManager.Unmute(fadeIn);
        }

        public bool IsMutted
        {
            // False when no AudioManager exists.
            get {return audioManager != null && audioManager.IsMutted;}
        }
    }
}
