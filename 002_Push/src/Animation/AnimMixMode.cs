/*
 * Lists the ways animations can be mixed: none, crossfade or blend.
 */
using UnityEngine;

namespace Push.Animation
{
    public enum AnimMixMode
    {
        NO_MIX = 0,
        CROSSFADE,
        BLEND,
    }
}
