/*
 * Drives one AudioSource through play, stop, pause and mute and back, each either at once or
 * through a timed volume fade run as a coroutine. Every public call first cancels the running fade
 * through StopFade, which fires that fade's pending callback early, so a caller waiting on it is
 * still told. Unpause and Unmute aim for PlayedVolume, which is set only by Play. For a clip that
 * does not loop and has an end callback, a second coroutine waits out the clip's remaining time
 * and then reports the end.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Midabex.Audio
{
	[RequireComponent (typeof (AudioSource))]
	public class AudioClipPlayer : MonoBehaviour
	{
		AudioSource source;

		[Tooltip ("Volumen al que se reproduce el audio.")]
		public float MasterVolume;
		/// <summary>
		/// The level that fades in and restores go back to; because only Play sets it, a change to
		/// MasterVolume takes effect on the next Play.
		/// </summary>
		float PlayedVolume;

		bool _isStopping;
		public bool IsStopping { get { return _isStopping; } }
		/// <summary>
		/// Set by Pause until Unpause or Play, so the end monitor waits out a pause instead of
		/// reporting the end.
		/// </summary>
		bool _isPaused;

		public AudioClip Track { get { return source.clip; } }

		Coroutine fadeCoroutine;
		/// <summary>
		/// Callback of the fade now running, kept so StopFade can fire it if that fade is cut
		/// short.
		/// </summary>
		Action<AudioClipPlayer> pendingNotification;
		Coroutine monitorEndPlay;
		
		void Awake ()
		{
			source = GetComponent<AudioSource> ();
		}

		public void Play (
			AudioClipAndVolume tracker,
			float volume,
			float fadeIn,
			bool inLoop,
			Action<AudioClipPlayer> onFullSound, Action<AudioClipPlayer> onEnd,
			float pitch = 1f)
		{
			// Ends the previous clip's end monitor, so its onEnd is not reported against the new
			// clip.
			if (monitorEndPlay != null)
				StopCoroutine (monitorEndPlay);

			StopFade ();

			source.clip = tracker.Audio;
			source.loop = inLoop;
			source.pitch = pitch;
			_isStopping = false;
			_isPaused = false;
			// For example, MasterVolume 0.8, volume 0.5 and tracker.Volume 1.5 give 0.6; any
			// product above 1 is capped at 1.
			PlayedVolume = Mathf.Clamp01 (MasterVolume * volume * tracker.Volume);

			if (fadeIn <= 0f)
			{
				// Avoid unneeded complexity of a coroutine
				source.volume = PlayedVolume;
				source.Play ();
				fire (onFullSound);
			}
			else
			{
				// Start a fade in
				source.volume = 0f;
				source.Play ();
				Fade (fadeIn, PlayedVolume, onFullSound, stopOnEnd: false, pauseOnEnd: false);
			}

			// A looping clip never ends on its own, so no monitor is started for it.
			if (!inLoop && onEnd != null)
				monitorEndPlay = StartCoroutine (MonitorEndSound (onEnd));
		}

		/// <summary>
		/// Begin a fade out.
		/// The sound will be stopped at the end of the fade out.
		/// </summary>
		/// <param name="fadeOut">The duration of the fadeOut.</param>
		/// <param name="onStop">Action that will be done when the sound is stopped.</param>
		public void Stop (float fadeOut, Action<AudioClipPlayer> onStop)
		{
			if (monitorEndPlay != null)
				StopCoroutine (monitorEndPlay);

			StopFade ();

			if (fadeOut <= 0f)
			{
				// Avoid unneeded complexity of a coroutine
				source.Stop ();
				fire (onStop);
			}
			else
			{
				// Start a fade out
				_isStopping = true; // we use this just when fading out used
				// With stopOnEnd set, the coroutine stops the source and clears _isStopping once
				// the volume reaches zero, and only then fires onStop.
				Fade (fadeOut, 0f, onStop, true, false);
			}
		}

		/// <summary>
		/// Begin a fade out.
		/// The sound will be paused at the end of the fadeOut.
		/// </summary>
		/// <param name="fadeOut">The duration of the fadeOut.</param>
		public void Pause (float fadeOut)
		{
			StopFade ();

			_isStopping = false;
			_isPaused = true;

			if (fadeOut <= 0f)
			{
				// Avoid unneeded complexity of a coroutine
				source.Pause ();
			}
			else
			{
				// Start a fade out
				Fade (fadeOut, 0f, null, false, true);
			}
		}

		/// <summary>
		/// Unpause the sound.
		/// Begin a fade in if fade in value is greater than 0.
		/// </summary>
		/// <param name="fadeIn">The duration of fadeIn.</param>
		public void Unpause (float fadeIn)
		{
			StopFade ();
			_isPaused = false;

			if (fadeIn <= 0f)
			{
				// Avoid unneeded complexity of a coroutine
				source.volume = PlayedVolume;
				source.UnPause ();
			}
			else
			{
				// Start a fade in
				source.volume = 0f;
				source.UnPause ();
				Fade (fadeIn, targetVolume: PlayedVolume, onEnd: null, stopOnEnd: false, pauseOnEnd: false);
			}
		}

		public void Mute (float fadeOut)
		{
			StopFade ();

			if (fadeOut <= 0f)
			{
				// Avoid unneeded complexity of a coroutine
				source.volume = 0f;
			}
			else
			{
				// Start a fade out
				Fade (fadeOut, 0f, null, stopOnEnd: false, pauseOnEnd: false);
			}
		}

		/// <summary>
		/// Unmute the sound. 
		/// If fade in is 0 the played volume is restored at once.
		/// Else, begin a fade in up to the played volume.
		/// </summary>
		/// <param name="fadeIn">The duration of the fadeIn.</param>
		public void Unmute (float fadeIn)
		{
			StopFade ();

			if (fadeIn <= 0f)
			{
				// Avoid unneeded complexity of a coroutine
				source.volume = PlayedVolume;
			}
			else
			{
				// Start a fade in
				Fade (fadeIn, PlayedVolume, null, false, false);
			}
		}

		// #####################################
		// Private methods
		// #####################################

		void StopFade ()
		{
			if (fadeCoroutine != null)
			{
				// The interrupted fade's callback runs here before its coroutine is stopped, so
				// onStop or onFullSound is never silently dropped; it just fires earlier than
				// planned.
				if (pendingNotification != null)
				{
					pendingNotification (this);
					pendingNotification = null;
				}
				StopCoroutine (fadeCoroutine);
				fadeCoroutine = null;
			}
		}

		void fire (Action<AudioClipPlayer> e)
		{
			if (e != null)
				e (this);
		}

		void Fade (float duration, float targetVolume,
			Action<AudioClipPlayer> onEnd, bool stopOnEnd, bool pauseOnEnd)
		{
			// The coroutine clears this when it finishes, so StopFade cannot fire the same
			// callback a second time.
			pendingNotification = onEnd;
			fadeCoroutine = StartCoroutine (CoroutineFade (duration, targetVolume, onEnd, stopOnEnd, pauseOnEnd));
		}

		// #####################################
		// Coroutines
		// #####################################

		IEnumerator CoroutineFade (float durationInSecs, float targetVolume,
			Action<AudioClipPlayer> onVolumeReached, bool stopOnEnd, bool pauseOnEnd)
		{
			float timeElapsed = 0f;
			float initialVolume = source.volume;
			while (timeElapsed < durationInSecs)
			{
				// Interpolates from the volume at the start of the fade; for example, from 1 to 0
				// over 2 s, at 0.5 s elapsed the volume is 0.75. Time is added after the set, so
				// the first frame keeps the starting volume.
				source.volume = Mathf.Lerp (initialVolume, targetVolume, timeElapsed/durationInSecs);
				timeElapsed += Time.deltaTime;
				yield return null;
			}
			source.volume = targetVolume; //set final volume because possible lerp isn't complete.

			if (stopOnEnd)
			{
				source.Stop ();
				_isStopping = false;
			}

			if (pauseOnEnd)
				source.Pause ();
			
			fire (onVolumeReached);

			fadeCoroutine = null;
			pendingNotification = null;
		}

		IEnumerator MonitorEndSound (Action<AudioClipPlayer> onAudioClipEnd)
		{
			// Each wait lasts the clip's remaining length, for example 2 s for a 3 s clip at time
			// 1. The loop then checks isPlaying again and waits once more for whatever is left; a
			// paused source keeps it waiting.
			while (source.isPlaying || _isPaused)
			{
				// "source.time" means the elapsed time
				yield return new WaitForSeconds (source.clip.length - source.time);
			}
			//When the sound play is over
			if (onAudioClipEnd != null)
				onAudioClipEnd (this);
		}



	}
}
