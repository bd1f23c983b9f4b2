/*
 * Asset holding a list of ability entries, each tying a FidelityLabels label and a level to five
 * textures, a name and a description.
 */
using UnityEngine;

namespace Assets.Scripts.Abilities
{
    public class AbilityAsset : ScriptableObject
    {
        [SerializeField]
        public AbilityAssetData[] data;
    }

    [System.Serializable]
    public class AbilityAssetData
    {
        public FidelityLabels label;
        public int level;
        public Texture2D bloqueada;
        public Texture2D accesible;
        public Texture2D accesible_on;
        public Texture2D comprada;
        public Texture2D comprada_on;
        public string name;
        public string description;
    }
}
