/*
 * Destroys its whole GameObject in Start unless this is a debug build; in the editor isDebugBuild
 * is true, so the object stays.
 */
using UnityEngine;

namespace Midabex.Util
{
    public class OnlyInDebugBuild : MonoBehaviour
    {
        private void Start()
        {
            if (!Debug.isDebugBuild)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
