/*
 * Declares an empty component with no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace Push.Config
{
    internal class ConfigSavePS3 : MonoBehaviour
    {
    }
}
