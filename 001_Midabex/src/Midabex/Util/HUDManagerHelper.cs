/*
 * Returns the full or the partial HUD background sprite from a sprite sheet in Resources, which is
 * loaded on first use and cached in static fields.
 */
using UnityEngine;

namespace Midabex.Util
{
    public static class HUDManagerHelper
    {
        private static Sprite[] _fondoHUDSprites;
        private static int _fondoCompletoIdx;

        private static Sprite[] FondoHUDSprites
        {
            get
            {
                if (_fondoHUDSprites == null)
                {
                    _fondoHUDSprites = Resources.LoadAll<Sprite>("FondoCaracteristicasPaises_SPRITE");
                    // If the first sprite is named FondoHUD_Completo it is the full one; otherwise
                    // the second is taken as full. The expression 1 - idx then picks the other
                    // one, so 0 gives 1 and 1 gives 0, and the sheet needs at least two sprites.
                    _fondoCompletoIdx = _fondoHUDSprites[0].name == "FondoHUD_Completo" ? 0 : 1;
                }
                return _fondoHUDSprites;
            }
        }
        public static Sprite GetFondoHUD(bool completo)
        {
            var sprites = FondoHUDSprites;
            var idx = completo ? _fondoCompletoIdx : 1 - _fondoCompletoIdx;
            return sprites[idx];
        }
    }
}
