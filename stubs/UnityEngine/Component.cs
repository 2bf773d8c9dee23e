// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (the engine cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Component, Behaviour and MonoBehaviour pass every lookup and message on to the owning
    /// GameObject. MonoBehaviour keeps its own lists of coroutines and timed invokes, which
    /// EngineHost steps each frame. Messages finds message methods by name and argument type
    /// through reflection and caches them per type and name. A message that returns IEnumerator
    /// runs as a coroutine, and one that throws is reported but still counts as received.
    /// </summary>
    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef?.transform; } }
        public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }
        public bool CompareTag(string t) { return gameObjectRef.tag == t; }

        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
        public Component GetComponent(string type) { return gameObjectRef.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return gameObjectRef.GetComponents(type); }
        public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return gameObjectRef.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObjectRef.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return gameObjectRef.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { gameObjectRef.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObjectRef.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObjectRef.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { gameObjectRef.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { gameObjectRef.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObjectRef.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { gameObjectRef.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObjectRef.activeInHierarchy)
                    Messages.Send(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Coroutine.Start(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray()) if (c.root == routine) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) { invokes.Add(new InvokeEntry { method = methodName, at = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new InvokeEntry { method = methodName, at = Time.time + time, repeat = repeatRate }); }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking() { return invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return invokes.Exists(i => i.method == methodName); }

        internal void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (destroyed || !invokes.Contains(e) || Time.time < e.at) continue;
                if (e.repeat > 0) e.at += e.repeat; else invokes.Remove(e);
                Messages.Send(this, e.method, null);
            }
        }
    }

    internal class InvokeEntry { public string method; public float at; public float repeat; }

    // Finds and calls the engine's messages (Awake, Update, OnClick, ...) by name, private ones included.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo[] Candidates(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                        && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() || SameSignature(x, m)))
                        list.Add(m);
            return cache[(type, name)] = list.ToArray();
        }
        static bool SameSignature(MethodInfo a, MethodInfo b)
        {
            ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
            return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
        }

        internal static MethodInfo Find(Type type, string name, object value)
        {
            MethodInfo noArg = null;
            foreach (MethodInfo m in Candidates(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                if (ps.Length == 0) noArg = m;
            }
            if (noArg == null && value == null)
                foreach (MethodInfo m in Candidates(type, name))
                    if (m.GetParameters().Length == 1) return m;
            return noArg;
        }

        internal static bool Has(MonoBehaviour mb, string name) { return Candidates(mb.GetType(), name).Length > 0; }

        // Calls the message; one that returns IEnumerator runs as a coroutine. False when there is no such method.
        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Find(mb.GetType(), name, value);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            object result;
            try { result = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { EngineHost.ReportException(e.InnerException, mb, name); return true; }
            if (result is IEnumerator routine) Coroutine.Start(mb, routine, null);
            return true;
        }
    }
}
