/*
 * Plays background music on two independent channels and short effects, each drawing
 * AudioClipPlayer objects from its own pool under a child GameObject of the owner. Starting music
 * on a channel fades out that channel's current players and hands them back through a release
 * callback, then takes a new player. The array overload picks a random track and, when that track
 * ends, calls itself again to pick the next. A shared mute flag is applied to running music
 * players when it changes, and to every player started while it is set.
 */
using Midabex.Util;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;


namespace Midabex.Audio
{
    public class AudioManager
    {
        private const int MAX_AMBIENT_MUSIC_PLAYERS = 5;
        private const int MAX_FX_PLAYERS = 10;
        
        private const int INITIAL_AMBIENT_POOL_SIZE = 3;
        private const int INITIAL_FX_POOL_SIZE = 3;

        //------------------------------------------------------------------------------------------------------------------------
        private bool _muted;
        private GameComponentPool<AudioClipPlayer> _ambientMusicPlayers;
        private GameComponentPool<AudioClipPlayer> _ambientMusicPlayers2;
        private GameComponentPool<AudioClipPlayer> _fxPlayers;

        public AudioManager(Transform owner, AudioClipPlayer ambientPlayerPrefab, AudioClipPlayer fxAmbientPrefab)
        {
            var musicPlayersGo = new GameObject();
            musicPlayersGo.name = "MusicPlayers";
            musicPlayersGo.transform.parent = owner;

            var musicPlayersGoChannel2 = new GameObject();
            musicPlayersGoChannel2.name = "MusicPlayersChannel2";
            musicPlayersGoChannel2.transform.parent = owner;

            var fxPlayersGo = new GameObject();
            fxPlayersGo.name = "FxPlayers";
            fxPlayersGo.transform.parent = owner;

            _ambientMusicPlayers = new GameComponentPool<AudioClipPlayer>(musicPlayersGo.transform, ambientPlayerPrefab, INITIAL_AMBIENT_POOL_SIZE, MAX_AMBIENT_MUSIC_PLAYERS);
            _ambientMusicPlayers2 = new GameComponentPool<AudioClipPlayer>(musicPlayersGoChannel2.transform, ambientPlayerPrefab, INITIAL_AMBIENT_POOL_SIZE, MAX_AMBIENT_MUSIC_PLAYERS);
            _fxPlayers = new GameComponentPool<AudioClipPlayer>(fxPlayersGo.transform, fxAmbientPrefab, INITIAL_FX_POOL_SIZE, MAX_FX_PLAYERS);
        }

        public void Mute(float fadeOut)
        {
            if (_muted) return;

            _muted = true;

            // Effect players are not touched here; only effects started while muted are silenced.
            foreach (var player in _ambientMusicPlayers.GetUsed().Concat(_ambientMusicPlayers2.GetUsed()))
            {
                if (player.IsStopping) continue;
                player.Mute(fadeOut);
            }
        }

        public void Unmute(float fadeIn)
        {
            if (!_muted) return;

            _muted = false;

            foreach (var player in _ambientMusicPlayers.GetUsed().Concat(_ambientMusicPlayers2.GetUsed()))
            {
                if (player.IsStopping) continue;
                player.Unmute(fadeIn);
            }
        }

        public bool IsMutted
        {
            get {return _muted;}
        }

        public void PlayAmbientMusic(AudioClipAndVolume track, float fadeInTime, int channel)
        {
			GameComponentPool<AudioClipPlayer> poolToUse;

			// Channel 1 selects the first pool; every other value selects the second.
			if(channel == 1)
				poolToUse = _ambientMusicPlayers;
			else
				poolToUse = _ambientMusicPlayers2;
            // A snapshot of the players in use, so the loops below walk a fixed list while players
            // are stopped and handed back.
            var players = new List<AudioClipPlayer>(poolToUse.GetUsed());
            foreach (var player in players)
            {
                // If the same clip is already playing and not fading out, there is nothing to do,
                // so a repeated request does not restart it.
                if (track != null && player.Track == track.Audio && !player.IsStopping)
                {
                    return;
                }
            }

			Action<AudioClipPlayer> releaseAction = ReleasePlayer;
			if(channel == 2)
				releaseAction = ReleasePlayerChannel2;
			
            foreach (var player in players)
            {
                if (player.IsStopping) continue;
				// The old track fades out over the same time the new one fades in, which gives a
				// crossfade.
				player.Stop(fadeInTime, releaseAction); 
            }

            // A null track only stops the channel; StopAmbientMusic relies on this.
            if (track == null)
            {
                return;
            }
            

			var newPlayer = poolToUse.Get();
			// If the pool returns no player, the channel stays silent.
			if (newPlayer == null)
			{
				return;
			}

			newPlayer.Play(track, 1f, fadeInTime, true, null, null, 1f);
       
			
			if (_muted)
			{
				newPlayer.Mute(0f);
			}
        }

        public void PlayAmbientMusic(AudioClipAndVolume[] tracks, float fadeInTime, int channel)
        {
			GameComponentPool<AudioClipPlayer> poolToUse;
			if(channel == 1)
				poolToUse = _ambientMusicPlayers;
			else
				poolToUse = _ambientMusicPlayers2;
			
            var players = new List<AudioClipPlayer>(poolToUse.GetUsed());
            Action<AudioClipPlayer> releaseAction = ReleasePlayer;
			if(channel == 2)
				releaseAction = ReleasePlayerChannel2;
            foreach (var player in players)
            {
                if (player.IsStopping) continue;

				player.Stop(fadeInTime, releaseAction); 
            }

			// Old players are stopped first, so an empty or null array just silences the channel.
			if (tracks == null || tracks.Length == 0)
			{
				return;
			}

			var newPlayer = poolToUse.Get();
		    
			if (newPlayer == null)
			{
				return;
			}

			// When the chosen track ends, this method runs again with the same tracks and no fade,
			// picking the next track at random, possibly the same one.
			Action<AudioClipPlayer> endPlayAction = 
				(AudioClipPlayer p) =>
				{
					PlayAmbientMusic(tracks, 0, channel);
				};

			// Range with ints excludes the upper bound: with 4 tracks the index is 0 to 3.
			int trackIndex = UnityEngine.Random.Range(0, tracks.Length);
			// The new track starts with a fade of 0; here fadeInTime only times the fade-out of
			// the old players.
			newPlayer.Play(tracks[trackIndex], 1f, 0f, false, null, endPlayAction, 1f);
			if (_muted)
			{
				newPlayer.Mute(0f);
			}
        }

        public void StopAmbientMusic(float fadeOutTime, int channel)
        {
            PlayAmbientMusic((AudioClipAndVolume)null, fadeOutTime, channel);
        }


		private void ReleasePlayer(AudioClipPlayer player)
		{
			_ambientMusicPlayers.Unget(player);
		}
		private void ReleasePlayerChannel2(AudioClipPlayer player)
		{
			_ambientMusicPlayers2.Unget(player);
		}


        public void PlayFx(AudioClipAndVolume track, float fadeInTime, Action<AudioClipAndVolume> onEnd)
        {
            var player = _fxPlayers.Get();
            // track must not be null. A missing player or clip, or a clip whose data isn't loaded,
            // skips the effect but still calls onEnd and returns any player taken.
            if (player == null || track.Audio == null || track.Audio.loadState != AudioDataLoadState.Loaded)
            {
                if (onEnd != null) onEnd(track);
                if (player != null) _fxPlayers.Unget(player);
                return;
            }

            // On completion the player goes back to the pool before onEnd runs; the last argument
            // varies from 0.9 to 1.1 on each play.
            player.Play(track, 1f, fadeInTime, false, null, clip =>
            {
                _fxPlayers.Unget(clip);
                if (onEnd != null) onEnd(track);
            }, UnityEngine.Random.Range(.9f, 1.1f));

            if (_muted)
            {
                player.Mute(0);
            }
        }
   }
}
