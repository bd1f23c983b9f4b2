/*
 * Serializable list of effect entries, indexed by the numeric value of DalteVexSoundManager.Fx.
 */
using System;
using System.Collections.Generic;


namespace Midabex.Audio
{
    [Serializable]
    public class FxList
    {
        public List<AudioClipAndVolume> tracks = new List<AudioClipAndVolume>();
    }
}
