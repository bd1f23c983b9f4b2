// Stand-in for the Unity engine (not rebuilt): Resources loads assets from files under <dataPath>/Resources.
namespace UnityEngine
{
    public static partial class Resources
    {
        internal static void Reset() { }
    }
}
