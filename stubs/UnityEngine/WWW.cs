// Stand-in for the Unity engine (not rebuilt): WWW fetches its URL for real (http(s) through HttpClient, file:// from disk).
namespace UnityEngine
{
    public sealed partial class WWW
    {
        public bool isDone { get; private set; }
    }
}
