/*
 * Asset describing one policy node: its display name and description, subtree and Id, parent,
 * cost, initial bought state, the modifiers it toggles and its three sprites.
 */
using UnityEngine;
using static Midabex.Model.Policies;
using Midabex.Configuration;

namespace Midabex.Configuration
{
    public class PolicyConfiguration : ScriptableObject
    {
        [Tooltip("Nombre que se mostrará en el GUI de la política")]
        public LocalizedString NombreMostrado;
        public EnmPolicySubtree Subtree;
        /// <summary>
        /// Together with the tree and Subtree, this forms the key "tree_Subtree_Id" that
        /// AnalyticsEventSender uses to find the policy, so two policies sharing all three produce
        /// the same key.
        /// </summary>
        public int Id;
        [Tooltip("Descripción de la política")]
        public LocalizedString Descripcion;
        [Tooltip("Identificador del nodo padre, si tiene. Si no tiene usar un valor que no exista (por ejemplo, un id negativo)")]
        public PolicyConfiguration Parent;
        [Tooltip("Coste de la política en puntos de poder")]
        public int Coste;
        [Tooltip("Estado inicial de la política")]
        public bool Comprada;
        [Tooltip("Modificadores que se activan al comprar la política y se desactivan al derogarla")]
        public ModifierList Modifiers;
        [Header("Sprites")]
        public Sprite SpriteDeshabilitada;
        public Sprite SpriteDisponible;
        public Sprite SpriteComprada;
    }
}
