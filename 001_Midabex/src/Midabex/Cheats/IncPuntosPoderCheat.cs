/*
 * Cheat button that passes incremento to the CheatsController's power-point cheat on each click.
 */
using UnityEngine;
using Midabex.Cheats;

namespace Midabex.Cheats
{
    public class IncPuntosPoderCheat : CheatButton
    {
        public int incremento;
    
        public override void OnClick(CheatsController cheatsController)
        {
            cheatsController.cheatIncPuntosDePoder(incremento);
        }
    }
}
