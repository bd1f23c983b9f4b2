/*
 * Cheat button that switches the time scale between timeScale and 1 on each click. fast starts
 * false, so the first click applies timeScale.
 */
using Midabex.Cheats;
using UnityEngine;

namespace Midabex.Cheats
{
    public class FastForwardCheat : CheatButton
    {
        public int timeScale;

        private bool fast = false;

        public override void OnClick(CheatsController cheatsController)
        {
            if (!fast)
            {
                cheatsController.cheatChangeTimeScale(timeScale);
            }
            else
            {
                cheatsController.cheatChangeTimeScale(1);
            }
            fast = !fast;
        }
    }
}
