/*
 * Mirrors Unity's WrapMode values as integers and adds UNITY_IMPORT at -1; ONCE and CLAMP share
 * one value because Unity's WrapMode.Clamp equals WrapMode.Once.
 */
using UnityEngine;

namespace Push.Animation
{
    public enum AnimWrapMode
    {
        UNITY_IMPORT = -1,
        DEFAULT = (int)WrapMode.Default,
        ONCE = (int)WrapMode.Once,
        CLAMP = (int)WrapMode.Clamp,
        LOOP = (int)WrapMode.Loop,
        PINGPONG = (int)WrapMode.PingPong,
        CLAMPFOREVER = (int)WrapMode.ClampForever
    }
}
