/*
 * Base for ability components: each reports its FidelityLabels and exposes a Level, which the
 * subclasses treat as inactive at zero.
 */
using UnityEngine;

namespace Assets.Scripts.Abilities
{
    public abstract class AbilityEffect : MonoBehaviour
    {
        public abstract FidelityLabels AbilityLabel { get; }
        public int Level;

        protected AbilityEffect () {}
    }
}
