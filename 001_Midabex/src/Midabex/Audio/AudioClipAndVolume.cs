using System;
using UnityEngine;

namespace Midabex.Audio
{
    /// <summary>
    /// Pista de audio con el volumen al que se reproduce
    /// </summary>
    [Serializable]
    public class AudioClipAndVolume
    {
        public AudioClip Audio;
        public float Volume = 1f;
    }
}
