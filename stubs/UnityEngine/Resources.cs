// Stand-in for UnityEngine.Resources: the host registers a builder per path; a path without one loads null, as a missing asset does (the engine cannot be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        // The host's side: the builder makes the asset (a prefab is built with EngineHost.BuildAsset) the first time it is loaded.
        public static void Register(string path, Func<Object> build) { builders[path] = build; loaded.Remove(path); }

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object o) && o != null) return o;
            if (!builders.TryGetValue(path, out Func<Object> build)) return null;
            return loaded[path] = build();
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static Object Load(string path, Type systemTypeInstance) { Object o = Load(path); return systemTypeInstance.IsInstanceOfType(o) ? o : null; }
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path), isDone = true }; }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path), isDone = true }; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
