/*
 * Declares an empty internal component with no fields, state or behaviour.
 */
namespace Push.Config
{
    using UnityEngine;

    internal class ConfigSaveWiiU : MonoBehaviour
    {
    }
}
