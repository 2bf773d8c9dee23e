// Stand-ins for UnityEngine.Profiling and UnityEngine.UI: src only names these namespaces in usings (the engine cannot be had here).
namespace UnityEngine.Profiling
{
    public static class Profiler { }
}
namespace UnityEngine.UI
{
    internal static class Marker { }
}
