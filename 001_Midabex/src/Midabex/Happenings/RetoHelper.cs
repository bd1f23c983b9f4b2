/*
 * Helpers for challenge screens: they pick the shield sprite for a running challenge and fill
 * territory and city placeholders into text.
 */
using System;
using System.Collections.Generic;
using Midabex.Happenings;
using Midabex.Model;
using Midabex.Util;
using UnityEngine;
using SmartLocalization;

namespace Midabex.Happenings
{
    public class RetoHelper
    {
        /// <summary>
        /// Cache filled on first access with every sprite under the EscudosPantallaRetos_SPRITE
        /// resource, keyed by sprite name. The 6 is only an initial capacity.
        /// </summary>
        private static Dictionary<String, Sprite> _escudoSprites;
        
        public static Dictionary<String, Sprite> EscudoSprites
        {
            get
            {
                if (_escudoSprites == null)
                {
                    _escudoSprites = new Dictionary<string, Sprite>(6);
                    Sprite[] escudos = Resources.LoadAll<Sprite>("EscudosPantallaRetos_SPRITE");
                    foreach (Sprite escudo in escudos)
                    {
                        // Add throws if two loaded sprites share a name.
                        _escudoSprites.Add(escudo.name, escudo);
                    }
                }
                return _escudoSprites;
            }
        }
        
        /// <summary>
        ///    Carga el sprite del escudo y lo asigna.
        /// </summary>
        public static Sprite GetEscudoSprite(RetoExecution retoExecution)
        {
            // A description icon takes precedence. Otherwise the key is escudo_ plus the policy's
            // enum name, and the indexer throws if no sprite of that name was loaded.
            if (retoExecution.Description.DescriptionIcon != null)
            {
                return retoExecution.Description.DescriptionIcon;
            }
            return EscudoSprites["escudo_" + retoExecution.Description.HappeningPolicy];
        }

        /// <summary>
        ///    Personaliza con Ciudad y Territorio los textos pasados por parámetros.
        /// </summary>
        public static string PersonalizaCon(string source, SimulationModel.TerritoryNames territorio, string ciudad)
        {
            // #Territorio# becomes the territory's name from LanguageManager and #Ciudad# becomes
            // the given city; every occurrence of each is replaced.
            var final = source.Replace("#Territorio#", LanguageManager.Instance.GetTerritoryName(territorio));
            return final.Replace("#Ciudad#", ciudad);
        }
    }
}
