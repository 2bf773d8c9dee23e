// Stand-in for UNet's NetworkBehaviour (the engine's networking cannot be had here). UNet's code weaver turns [Command] and
// [ClientRpc] calls into messages; here SendCommand/SendRpc do that, and the receiver finds the method by reflection.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer { get; internal set; }
        public bool isClient { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
        public bool hasAuthority { get; internal set; }
        public uint netId { get; internal set; }
        internal NetworkManager manager;
        internal NetworkConnection owner;
        internal int index;

        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual void OnNetworkDestroy() { }

        // On a client: runs methodName on this object's copy on the server. On the server: runs it here.
        protected void SendCommand(string methodName, params object[] args)
        {
            if (isServer) Run(methodName, args);
            else if (isClient && manager != null) manager.SendToServer(this, methodName, args);
            else Debug.LogWarning("Command " + methodName + " on " + name + " that is not spawned on the network");
        }

        // On the server: runs methodName on this object's copy on every connected client.
        protected void SendRpc(string methodName, params object[] args)
        {
            if (isServer && manager != null) manager.SendToClients(this, methodName, args);
            else Debug.LogWarning("ClientRpc " + methodName + " called on " + name + " that is not the server's");
        }

        internal void Run(string methodName, object[] args)
        {
            args = args ?? new object[0];
            MethodInfo m = null;
            for (Type t = GetType(); m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) { Debug.LogError("No method " + methodName + " with " + args.Length + " arguments on " + GetType().Name); return; }
            ParameterInfo[] ps = m.GetParameters();
            for (int i = 0; i < args.Length; i++)
            {
                Type p = ps[i].ParameterType;
                if (args[i] == null || p.IsInstanceOfType(args[i])) continue;
                args[i] = p.IsEnum ? Enum.ToObject(p, Convert.ToInt64(args[i])) : Convert.ChangeType(args[i], p, CultureInfo.InvariantCulture);
            }
            try { m.Invoke(this, args); }
            catch (TargetInvocationException e) { EngineHost.ReportException(e.InnerException, this, methodName); }
        }
    }
}
