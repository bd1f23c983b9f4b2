// Stand-in for the Unity engine (not rebuilt): camera, listener, lights, renderers and gizmos keep their settings; nothing is drawn.
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
    }

    public partial class AudioListener : Behaviour { }

    public partial class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public partial class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public partial class Renderer : Component
    {
        Material m_Material;
        // The renderer's own material, made at first use as Unity does.
        public Material material { get => m_Material ?? (m_Material = new Material { name = name + " (Instance)" }); set => m_Material = value; }
    }

    public static partial class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static partial class Profiler
    {
        // The stand-in's objects hold no native memory.
        public static int GetRuntimeMemorySize(Object o) => 0;
    }
}
