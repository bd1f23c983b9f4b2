using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Abilities
{
    /// <summary>
    /// Fidelidad de un país, el incremento que le aplican las habilidades y sus vecinos
    /// </summary>
    public class CountryData : MonoBehaviour
    {
        public float Fidelity;
        public float FidelityIncrement;
        public List<CountryData> Neighbours = new List<CountryData>();

        public List<CountryData> GetNeighbours()
        {
            return Neighbours;
        }
    }
}
