/*
 * Loads sprite sheets from Resources and keeps them in static caches shared by every caller:
 * name-keyed dictionaries, arrays in load order, or single sprites sorted into fixed slots by
 * their names. Each cache pairs a private field with a property that calls its Load method while
 * the field is null, so getters work in any order and LoadAll can prefill most of them. Name
 * lookups return null on a miss, array getters either return null or throw out of range, and the
 * Default getters return one arbitrary sprite of a sheet.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Midabex.Configuration;
using Midabex.Happenings;
using static Midabex.Model.Policies;
using static Midabex.Model.SimulationModel;

namespace Midabex.Util
{
    /// <summary>
    /// Every member is static, so the caches persist across scenes for the life of the app domain;
    /// Resources.LoadAll must run on Unity's main thread, which is where the first getter call
    /// triggers it.
    /// </summary>
    public class ResourcesHelper
    {

        /// <summary>
        /// Paths passed to Resources.LoadAll, relative to a Resources folder; a path that matches
        /// nothing loads an empty array, so dictionary getters then return null instead of failing.
        /// </summary>
        private const string BOTONCHINCHETA_SPRITE = "Chinchetas_204x204_SPRITE";
        private const string CARACTERISTICASPAISESGRANDE_SPRITE = "CaracteristicasPaisesGrande_SPRITE";
        private const string BOTONESPANTALLAPOLITICAS_SPRITE = "BotonesPantallaPoliticas_SPRITE";
        private const string GUERRA_SPRITE = "Guerra_SPRITE";
        private const string ESCUDOSGUERRAPAZ_SPRITE = "EscudosGuerraPaz_SPRITE";
        private const string ICONOSRETOS_SPRITE = "IconosRetos_SPRITE";
        private const string ESCUDOSPANTALLARETOS_SPRITE = "EscudosPantallaRetos_SPRITE";
        private const string ATRIBUTOSCAMPANA_SPRITE = "AtributosCampana_SPRITE";
        private const string MODIFICADORES_SPRITE = "modificadores_SPRITE";
        private const string NUBES_SPRITE = "Nubes_512x512_SPRITE";
        private const string MANCHAS_SPRITE = "Manchas_512x512_SPRITE";

        private static Dictionary<string, Sprite> _chinchetasSprites = null;
        /// <summary>
        /// Lazy cache: the first read loads the sheet, later reads return the same dictionary until
        /// a Load call replaces it; the other dictionary and array caches below follow the same
        /// pattern.
        /// </summary>
        private static Dictionary<string, Sprite> ChinchetasSprites
        {
            get
            {
                if (_chinchetasSprites == null)
                {
                    LoadChinchetasSprites();
                }
                return _chinchetasSprites;
            }
        }
        private static void LoadChinchetasSprites()
        {
            _chinchetasSprites = LoadSprites(BOTONCHINCHETA_SPRITE);
        }

        public static Sprite GetChinchetaSprite(string attribute)
        {
            // Keys carry a prefix, so attribute "X" looks up "Chincheta_X"; a key that isn't in
            // the sheet yields null.
            return GetSprite(ChinchetasSprites, "Chincheta_" + attribute);
        }

        public static Sprite GetChinchetaDefault()
        {
            // Returns whichever sprite the dictionary enumerates first, or null for an empty
            // sheet.
            return GetDefaultSprite(ChinchetasSprites);
        }

        private static Dictionary<string, Sprite> _estadisticasPaisesSprites;
        private static Dictionary<string, Sprite> EstadisticasPaisesSprites
        {
            get
            {
                if (_estadisticasPaisesSprites == null)
                {
                    LoadEstadisticasPaisesSprites();
                }
                return _estadisticasPaisesSprites;
            }
        }
        private static void LoadEstadisticasPaisesSprites()
        {
            _estadisticasPaisesSprites = LoadSprites(CARACTERISTICASPAISESGRANDE_SPRITE);
        }

        public static Sprite GetEstadisticasPaisesSprite(string attribute)
        {
            // The attribute string is used unchanged as the key; a null string throws
            // ArgumentNullException from the dictionary lookup.
            return GetSprite(EstadisticasPaisesSprites, attribute);
        }

        public static Sprite GetEstadisticasPaisesDefault()
        {
            return GetDefaultSprite(EstadisticasPaisesSprites);
        }

        private static Dictionary<string, Sprite> _botonesPantallaPoliticas;
        private static Dictionary<string, Sprite> BotonesPantallaPoliticas
        {
            get
            {
                if (_botonesPantallaPoliticas == null)
                {
                    LoadBotonesPantallaPoliticas();
                }
                return _botonesPantallaPoliticas;
            }
        }
        private static void LoadBotonesPantallaPoliticas()
        {
            _botonesPantallaPoliticas = LoadSprites(BOTONESPANTALLAPOLITICAS_SPRITE);
        }

        public static Sprite GetBotonesPantallaPoliticas(string name)
        {
            return GetSprite(BotonesPantallaPoliticas, name);
        }

        public static Sprite GetBotonesPantallaPoliticasDefault()
        {
            return GetDefaultSprite(BotonesPantallaPoliticas);
        }

        private static Dictionary<string, Sprite> _hudCircularSprites;
        private static Dictionary<string, Sprite> HudCircularSprites
        {
            get
            {
                if (_hudCircularSprites == null)
                {
                    LoadHudCircularSprites();
                }
                return _hudCircularSprites;
            }
        }
        private static void LoadHudCircularSprites()
        {
            // This cache is built from the GUERRA_SPRITE sheet; the attribute and Militar getters
            // below search the same dictionary using their own key prefixes.
            _hudCircularSprites = LoadSprites(GUERRA_SPRITE);
        }

        public static Sprite GetHudCircularSprites(string name)
        {
            return GetSprite(HudCircularSprites, name);
        }

        public static Sprite GetHudCircularSpritesDefault()
        {
            return GetDefaultSprite(HudCircularSprites);
        }

        public static Sprite GetSpriteSmallForAttribute(EnmAttributesList attribute)
        {
            // ToString gives the enum member's name, so the key becomes "Atrib_" followed by that
            // name.
            return GetSpriteSmallForAttribute(attribute.ToString());
        }

        public static Sprite GetSpriteSmallForAttribute(string attributeName)
        {
            // The string overload accepts any name; one with no matching "Atrib_" sprite returns
            // null.
            return GetSprite(HudCircularSprites, "Atrib_" + attributeName);
        }

        public static Sprite GetPoderMilitarSprite(int poderMilitar)
        {
            // The number is appended as text, so 3 looks up "Militar_3"; values without a matching
            // sprite return null.
            return GetSprite(HudCircularSprites, "Militar_" + poderMilitar);
        }

        private static Sprite[] _fondoHUDSprites;
        private static Sprite[] FondoHUDSprites
        {
            get
            {
                if (_fondoHUDSprites == null)
                {
                    LoadFondoHUDSprites();
                }
                return _fondoHUDSprites;
            }
        }
        private static void LoadFondoHUDSprites()
        {
            // Slot 0 holds the sprite named FondoHUD_Completo and slot 1 the other one; only the
            // first loaded sprite's name is checked, so the sheet must contain at least two
            // sprites and, when the first isn't FondoHUD_Completo, the second is taken to be.
            _fondoHUDSprites = new Sprite[2];
            var sprites = Resources.LoadAll<Sprite>("FondoCaracteristicasPaises_SPRITE");
            if (sprites[0].name == "FondoHUD_Completo")
            {
                _fondoHUDSprites[0] = sprites[0];
                _fondoHUDSprites[1] = sprites[1];
            }
            else
            {
                _fondoHUDSprites[0] = sprites[1];
                _fondoHUDSprites[1] = sprites[0];
            }
        }

        public static Sprite GetFondoHUDSprite(bool completo)
        {
            // true picks slot 0, the FondoHUD_Completo sprite; false picks slot 1.
            return FondoHUDSprites[completo ? 0 : 1];
        }

        private static Sprite _politicasCheckmark;
        public static Sprite PoliticasCheckmark
        {
            get
            {
                if (_politicasCheckmark == null)
                {
                    LoadPoliticasCheckmark();
                }
                return _politicasCheckmark;
            }
        }
        private static void LoadPoliticasCheckmark()
        {
            var sprites = Resources.LoadAll<Sprite>("PoliticasCheckmark_SPRITE");
            // Keeps only the first sprite of the sheet; an empty sheet throws
            // IndexOutOfRangeException here.
            _politicasCheckmark = sprites[0];
        }

        private static Dictionary<string, Sprite> _escudosGuerraPazSprites;
        private static Dictionary<string, Sprite> EscudosGuerraPazSprites
        {
            get
            {
                if (_escudosGuerraPazSprites == null)
                {
                    LoadEscudosGuerraPazSprites();
                }
                return _escudosGuerraPazSprites;
            }
        }
        private static void LoadEscudosGuerraPazSprites()
        {
            _escudosGuerraPazSprites = LoadSprites(ESCUDOSGUERRAPAZ_SPRITE);
        }

        public static Sprite GetEscudosGuerraPazSprites(string name)
        {
            return GetSprite(EscudosGuerraPazSprites, name);
        }

        public static Sprite GetEscudosGuerraPazSpritesDefault()
        {
            return GetDefaultSprite(EscudosGuerraPazSprites);
        }

        private static Dictionary<string, Sprite> _retoSprites;
        private static Dictionary<string, Sprite> RetoSprites
        {
            get
            {
                if (_retoSprites == null)
                {
                    LoadRetoSprites();
                }
                return _retoSprites;
            }
        }
        private static void LoadRetoSprites()
        {
            _retoSprites = LoadSprites(ICONOSRETOS_SPRITE);
        }

        public static Sprite GetRetoSprites(string name)
        {
            return GetSprite(RetoSprites, name);
        }

        public static Sprite GetRetoSprites(GameHappeningDescription.EnmHappeningPolicy happeningPolicy)
        {
            // Key is "reto_" plus the enum member's name.
            return GetRetoSprites("reto_" + happeningPolicy);
        }

        public static Sprite GetRetoSpritesDefault()
        {
            return GetDefaultSprite(RetoSprites);
        }

        private static Dictionary<string, Sprite> _escudoRetoSprites;
        /// <summary>
        /// Unlike the other caches this property is public and hands out the cached dictionary
        /// itself, not a copy.
        /// </summary>
        public static Dictionary<string, Sprite> EscudoRetoSprites
        {
            get
            {
                if (_escudoRetoSprites == null)
                {
                    LoadEscudoRetoSprites();
                }
                return _escudoRetoSprites;
            }
        }
        private static void LoadEscudoRetoSprites()
        {
            _escudoRetoSprites = LoadSprites(ESCUDOSPANTALLARETOS_SPRITE);
        }

        public static Sprite GetEscudoRetoSprite(string name)
        {
            return GetSprite(EscudoRetoSprites, name);
        }

        public static Sprite GetEscudoRetoSprite(GameHappeningDescription.EnmHappeningPolicy happeningPolicy)
        {
            // Key is "escudo_" plus the enum member's name.
            return GetEscudoRetoSprite("escudo_" + happeningPolicy);
        }

        public static Sprite GetEscudoRetoSpriteDefault()
        {
            return GetDefaultSprite(EscudoRetoSprites);
        }

        private static Dictionary<TerritoryNames, Sprite[]> _territorySprites;
        private static Dictionary<TerritoryNames, Sprite[]> TerritorySprites
        {
            get
            {
                if (_territorySprites == null)
                {
                    LoadTerritorySprites();
                }
                return _territorySprites;
            }
        }
        private static void LoadTerritorySprites()
        {
            _territorySprites = new Dictionary<TerritoryNames, Sprite[]>();
            // One entry per TerritoryNames value, loaded from "<name>_SPRITE"; a value with no
            // matching sheet gets an empty array.
            foreach (TerritoryNames territoryName in System.Enum.GetValues(typeof(TerritoryNames)))
            {
                _territorySprites.Add(territoryName, Resources.LoadAll<Sprite>(territoryName + "_SPRITE"));
            }
        }

        public static Sprite GetTerritorySprite(TerritoryNames territory, TerritoryComponent.TerritoryState state)
        {
            // The state's integer value is the position in the sheet's load order, so the sheet's
            // sprites must be ordered like TerritoryState; an index past the end throws, unlike
            // the bounds-checked nube and mancha getters.
            return TerritorySprites[territory][(int)state];
        }

        public static Sprite GetTerritorySprite(TerritoryNames territory, int spriteNum)
        {
            // Same lookup by raw position with no bounds check, so spriteNum must lie within the
            // territory's sheet.
            return TerritorySprites[territory][spriteNum];
        }

        private static Sprite _estrellaOn;
        /// <summary>
        /// EstrellaOn, EstrellaOff and AtributosSprites share LoadCampaignAttributes: whichever
        /// getter finds its own field null reloads the whole sheet and refills all three.
        /// </summary>
        public static Sprite EstrellaOn
        {
            get
            {
                if (_estrellaOn == null)
                {
                    LoadCampaignAttributes();
                }
                return _estrellaOn;
            }
        }

        private static Sprite _estrellaOff;
        public static Sprite EstrellaOff
        {
            get
            {
                if (_estrellaOff == null)
                {
                    LoadCampaignAttributes();
                }
                return _estrellaOff;
            }
        }

        private static Sprite[] _atributosSprites;
        private static Sprite[] AtributosSprites
        {
            get
            {
                if (_atributosSprites == null)
                {
                    LoadCampaignAttributes();
                }
                return _atributosSprites;
            }
        }

        private static void LoadCampaignAttributes()
        {
            // Four slots indexed by the integer values of LogrosCampana.Puntos; sprites with other names
            // are ignored, and a slot whose sprite is absent stays null.
            _atributosSprites = new Sprite[4];
            var sprites = Resources.LoadAll<Sprite>(ATRIBUTOSCAMPANA_SPRITE);
            foreach (var sprite in sprites)
            {
                // Matching is exact and case-sensitive, so the asset names must be spelled exactly
                // as in these cases.
                switch (sprite.name)
                {
                    case "estrella_on":
                        _estrellaOn = sprite;
                        break;
                    case "estrella_off":
                        _estrellaOff = sprite;
                        break;
                    case "AtributosCampaña_Rojo":
                        // The name decides the slot, so sheet order doesn't matter here, unlike
                        // the territory sheets.
                        _atributosSprites[(int)LogrosCampana.Puntos.Exito] = sprite;
                        break;
                    case "AtributosCampaña_Amarillo":
                        _atributosSprites[(int)LogrosCampana.Puntos.ExitoPlus] = sprite;
                        break;
                    case "AtributosCampaña_Verde":
                        _atributosSprites[(int)LogrosCampana.Puntos.ExitoPlusPlus] = sprite;
                        break;
                    case "AtributosCampaña_Dorado":
                        _atributosSprites[(int)LogrosCampana.Puntos.Perfecto] = sprite;
                        break;
                }
            }
        }

        public static Sprite GetEstrellaLogros(bool on)
        {
            if (on)
            {
                return EstrellaOn;
            } 
            return EstrellaOff;
        }

        public static Sprite GetLogrosCampanaFondoSprite( int puntos){
			// puntos is used directly as the slot index, so it must be 0 to 3 or the access
			// throws.
			return AtributosSprites[puntos];
        }

        public static Sprite GetLogrosCampanaFondoSprite(EnmDificultad dificultad)
        {
            // Facil and any unlisted difficulty share slot 2; only Normal uses slot 3.
            switch (dificultad)
            {
                case EnmDificultad.Facil:
                    return GetLogrosCampanaFondoSprite(2);
                case EnmDificultad.Normal:
                    return GetLogrosCampanaFondoSprite(3);
                default:
                    return GetLogrosCampanaFondoSprite(2);
            }
        }

        /// <summary>
        /// The six modifier caches share LoadModifierSprites, so a null in any one of them triggers
        /// a reload that refills all six.
        /// </summary>
        private static Sprite[] _modifierAttributeSprites;
        private static Sprite[] ModifierAttributeSprites
        {
            get
            {
                if (_modifierAttributeSprites == null)
                {
                    LoadModifierSprites();
                }
                return _modifierAttributeSprites;
            }
        }

        private static Sprite[] _modifierPolicySprites;
        private static Sprite[] ModifierPolicySprites
        {
            get
            {
                if (_modifierPolicySprites == null)
                {
                    LoadModifierSprites();
                }
                return _modifierPolicySprites;
            }
        }

        private static Sprite _modifierPointsSprite;
        private static Sprite ModifierPointsSprite
        {
            get
            {
                if (_modifierPointsSprite == null)
                {
                    LoadModifierSprites();
                }
                return _modifierPointsSprite;
            }
        }

        private static Sprite _modifierFidelitySprite;
        private static Sprite ModifierFidelitySprite
        {
            get
            {
                if (_modifierFidelitySprite == null)
                {
                    LoadModifierSprites();
                }
                return _modifierFidelitySprite;
            }
        }

        private static Sprite _modifierScoreSprite;
        private static Sprite ModifierScoreSprite
        {
            get
            {
                if (_modifierScoreSprite == null)
                {
                    LoadModifierSprites();
                }
                return _modifierScoreSprite;
            }
        }

        private static Sprite _modifierRevokeSprite;
        private static Sprite ModifierRevokeSprite
        {
            get
            {
                if (_modifierRevokeSprite == null)
                {
                    LoadModifierSprites();
                }
                return _modifierRevokeSprite;
            }
        }

        private static Sprite[] _amountSprites;
        private static Sprite[] AmountSprites
        {
            get
            {
                if (_amountSprites == null)
                {
                    LoadModifierSprites();
                }
                return _amountSprites;
            }
        }

        private static void LoadModifierSprites()
        {
            // Array sizes cap the indices: attribute enum values 0 to 8, policy tree values 0 to 2
            // and bonificacion numbers 0 to 3; a larger index from a sprite name throws
            // IndexOutOfRangeException mid-load.
            _modifierAttributeSprites = new Sprite[9];
            _modifierPolicySprites = new Sprite[3];
            _amountSprites = new Sprite[4];
            var sprites = Resources.LoadAll<Sprite>(MODIFICADORES_SPRITE);
            foreach (var sprite in sprites)
            {
                // Names split on underscores with empty parts dropped, so "bonificacion_2" gives
                // ["bonificacion", "2"]; the first part picks the kind and the second, where used,
                // the slot. Sprites whose first part matches no case are skipped.
                var attributes = sprite.name.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
                switch (attributes[0])
                {
                    case "puntuacion":
                        _modifierScoreSprite = sprite;
                        break;
                    case "fieles":
                        _modifierFidelitySprite = sprite;
                        break;
                    case "bonificacion":
                        // "bonificacion_2" stores the sprite at index 2; a non-numeric or missing
                        // suffix throws.
                        var multiplier = int.Parse(attributes[1]);
                        _amountSprites[multiplier] = sprite;
                        break;
                    case "puntos":
                        _modifierPointsSprite = sprite;
                        break;
                    case "derogar":
                        _modifierRevokeSprite = sprite;
                        break;
                    case "politica":
                        // Parsing ignores case, so the suffix only has to match an EnmPolicyTree
                        // member's name in letters; an unknown name throws ArgumentException.
                        var policy = (EnmPolicyTree)System.Enum.Parse(typeof(EnmPolicyTree), attributes[1], true);
                        _modifierPolicySprites[(int)policy] = sprite;
                        break;
                    case "atributo":
                        // Same case-insensitive parse against EnmAttributesList; the member's
                        // integer value selects the slot.
                        var attribute = (EnmAttributesList)System.Enum.Parse(typeof(EnmAttributesList), attributes[1], true);
                        _modifierAttributeSprites[(int)attribute] = sprite;
                        break;
                }
            }
        }

        public static ModifierSpriteInfo GetModifierSpriteInfo(ModifierConfiguration modifier)
        {
            // Chooses a main icon for the modifier type and, for the two bonus types, an amount
            // badge; the other types leave Amount null.
            switch (modifier.Tipo)
            {
                case ModifierConfiguration.EnumModifierType.BonusAAtributoEnTerritorio:
                    // Amount badge by Modification: 2 or more uses slot 2, from 0 up to below 2
                    // uses slot 1, negative uses slot 3; for example 1 gives slot 1 and -1 gives
                    // slot 3.
                    return new ModifierSpriteInfo()
                    {
                        Modifier = ModifierAttributeSprites[(int)modifier.Attribute],
                        Amount = modifier.Modification >= 2 ? AmountSprites[2] : (modifier.Modification >= 0) ? AmountSprites[1] : AmountSprites[3]
                    };
                // BonusAPuntosDePoder always shows badge slot 0, whatever the Modification value.
                case ModifierConfiguration.EnumModifierType.BonusAPuntosDePoder:
                    return new ModifierSpriteInfo()
                    {
                        Modifier = ModifierPointsSprite,
                        Amount = AmountSprites[0]
                    };
                // DerogarGratis, FielesIniciales and MultiplicadorDePuntuacion each map to a
                // single icon with no badge.
                case ModifierConfiguration.EnumModifierType.DerogarGratis:
                    return new ModifierSpriteInfo()
                    {
                        Modifier = ModifierRevokeSprite,
                        Amount = null
                    };
                case ModifierConfiguration.EnumModifierType.FielesIniciales:
                    return new ModifierSpriteInfo()
                    {
                        Modifier = ModifierFidelitySprite,
                        Amount = null
                    };
                case ModifierConfiguration.EnumModifierType.MultiplicadorDePuntuacion:
                    return new ModifierSpriteInfo()
                    {
                        Modifier = ModifierScoreSprite,
                        Amount = null
                    };
                // The policy tree's integer value picks the icon, so it must be 0 to 2.
                case ModifierConfiguration.EnumModifierType.RebajasAPoliticas:
                    return new ModifierSpriteInfo()
                    {
                        Modifier = ModifierPolicySprites[(int)modifier.Arbol],
                        Amount = null
                    };
            }
            // Unlisted types get a default struct, both sprites null.
            return new ModifierSpriteInfo();
        }

        /// <summary>
        /// Result pair for a modifier; Amount is null for types that have no amount badge.
        /// </summary>
        public struct ModifierSpriteInfo
        {
            public Sprite Modifier;
            public Sprite Amount;
        }

        private static Sprite[] _nubeSprites;
        /// <summary>
        /// Nube and mancha sheets stay arrays in load order, reached by position or at random
        /// through the bounds-checked GetSprite.
        /// </summary>
        private static Sprite[] NubeSprites
        {
            get
            {
                if (_nubeSprites == null)
                {
                    LoadNubeSprites();
                }
                return _nubeSprites;
            }
        }

        private static Sprite[] _manchaSprites;
        private static Sprite[] ManchaSprites
        {
            get
            {
                if (_manchaSprites == null)
                {
                    LoadManchaSprites();
                }
                return _manchaSprites;
            }
        }

        private static void LoadNubeSprites()
        {
            _nubeSprites = Resources.LoadAll<Sprite>(NUBES_SPRITE);
        }

        private static void LoadManchaSprites()
        {
            _manchaSprites = Resources.LoadAll<Sprite>(MANCHAS_SPRITE);
        }

        public static Sprite GetRandomNube()
        {
            // Uniform over the sheet; an empty sheet yields null because Random.Range(0, 0)
            // returns 0, which GetSprite rejects.
            return GetRandomSprite(NubeSprites);
        }

        public static Sprite GetNube(int nube)
        {
            // An index outside the sheet returns null instead of throwing.
            return GetSprite(NubeSprites, nube);
        }

        public static Sprite GetRandomMancha()
        {
            return GetRandomSprite(ManchaSprites);
        }

        public static Sprite GetMancha(int mancha)
        {
            return GetSprite(ManchaSprites, mancha);
        }

        /// <summary>
        /// Fills most caches eagerly so later getters skip the first-use load; each call reloads
        /// these sheets and replaces the cached objects, while the remaining caches still load
        /// lazily.
        /// </summary>
        public static void LoadAll()
        {
            LoadChinchetasSprites();
            LoadEstadisticasPaisesSprites();
            LoadBotonesPantallaPoliticas();
            LoadHudCircularSprites();
            LoadPoliticasCheckmark();
            LoadEscudosGuerraPazSprites();
            LoadModifierSprites();
            LoadNubeSprites();
            LoadManchaSprites();
        }

        /// <summary>
        /// Keys each sprite by its name; ToDictionary throws ArgumentException if two sprites in
        /// one sheet share a name.
        /// </summary>
        private static Dictionary<string, Sprite> LoadSprites(string textureName)
        {
            var sprites = Resources.LoadAll<Sprite>(textureName);
            return sprites.ToDictionary(sprite => sprite.name);
        }

        private static Sprite GetSprite(Dictionary<string, Sprite> dictionary, string name)
        {
            Sprite sprite = null;
            // TryGetValue leaves the out value null on a miss, so missing names return null rather
            // than throwing.
            dictionary.TryGetValue(name, out sprite);
            return sprite;
        }

        private static Sprite GetSprite(Sprite[] sprites, int pos)
        {
            // Bounds check so negative or too-large positions give null.
            if (pos < 0 || pos >= sprites.Length)
            {
                return null;
            }
            return sprites[pos];
        }

        private static Sprite GetRandomSprite(Sprite[] sprites)
        {
            // The int overload of Random.Range excludes its maximum, so the position falls in 0 to
            // Length minus 1.
            return GetSprite(sprites, Random.Range(0, sprites.Length));
        }

        private static Sprite GetDefaultSprite(Dictionary<string, Sprite> dictionary)
        {
            // Dictionary enumeration order decides which sprite comes first; an empty sheet gives
            // null.
            return dictionary.Values.FirstOrDefault();
        }
    }
}
