/*
 * Cheat button that asks the CheatsController to end the game with a set number of stars, limited
 * to 0–3 in the Inspector.
 */
using System;
using Midabex.Cheats;
using Midabex.Model;
using UnityEngine;

namespace Midabex.Cheats
{
    public class EndMissionCheat : CheatButton
    {
        [Range(0, 3)]
        [Tooltip("Número de estrellas que se conceden (0 indica que la misión no se supera)")]
        public int estrellas;
        
        public override void OnClick(CheatsController cheatsController)
        {
            cheatsController.cheatEndGame(estrellas);
        }
    }
}
