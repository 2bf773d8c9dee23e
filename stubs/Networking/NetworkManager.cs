// Stand-in for UNet's NetworkManager (the engine's networking cannot be had here): a TCP server on the loopback address
// and a TCP client. Sockets run on background threads; every message is handled on the main thread in Update.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        internal const byte Spawn = 1, Command = 2, Rpc = 3;

        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public GameObject playerPrefab;

        class Spawned { public GameObject go; public NetworkBehaviour[] behaviours; public NetworkConnection owner; public bool server; }
        readonly ConcurrentQueue<Action> inbox = new ConcurrentQueue<Action>();
        readonly List<NetworkConnection> connections = new List<NetworkConnection>();
        readonly Dictionary<uint, Spawned> spawned = new Dictionary<uint, Spawned>();
        TcpListener listener;
        NetworkConnection client;
        int lastConnectionId;
        uint lastNetId;

        // The first manager is kept across scene loads; a later one (the scene loaded again) removes itself.
        void Awake()
        {
            if (singleton != null && singleton != this) { Destroy(gameObject); return; }
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        void Update() { while (inbox.TryDequeue(out Action handle)) handle(); }

        void OnDestroy()
        {
            listener?.Stop(); listener = null;
            client?.Close(); client = null;
            foreach (NetworkConnection c in connections) c.Close();
            connections.Clear();
        }

        public virtual void OnServerConnect(NetworkConnection conn) { }
        public virtual void OnServerDisconnect(NetworkConnection conn) { DestroyObjects(s => s.server && s.owner == conn, false); }
        public virtual void OnClientConnect(NetworkConnection conn) { }
        public virtual void OnClientDisconnect(NetworkConnection conn) { StopClient(); }

        public bool StartServer()
        {
            if (listener != null) return true;
            // Listens on the loopback address only, so just this machine can join. A UNet server
            // listens on every address of the machine unless it is bound to one.
            var l = new TcpListener(IPAddress.Loopback, networkPort);
            try { l.Start(); }
            catch (SocketException e) { Debug.LogError("StartServer: port " + networkPort + ": " + e.Message); return false; }
            listener = l;
            Debug.Log("NetworkManager: server listening on " + IPAddress.Loopback + ":" + networkPort);
            new System.Threading.Thread(() =>
            {
                try { while (true) { TcpClient tcp = l.AcceptTcpClient(); inbox.Enqueue(() => Accepted(l, tcp)); } }
                catch (Exception) { }
            }) { IsBackground = true, Name = "net accept" }.Start();
            return true;
        }

        void Accepted(TcpListener l, TcpClient tcp)
        {
            if (l != listener) { tcp.Close(); return; }
            var conn = new NetworkConnection(++lastConnectionId, ((IPEndPoint)tcp.Client.RemoteEndPoint).Address.ToString());
            connections.Add(conn);
            conn.Open(() => tcp, inbox, ServerOpened, ServerReceived, c => { if (connections.Remove(c)) OnServerDisconnect(c); });
        }

        void ServerOpened(NetworkConnection conn)
        {
            if (!connections.Contains(conn)) return;
            OnServerConnect(conn);
            if (playerPrefab == null || !connections.Contains(conn)) return;
            uint id = ++lastNetId;
            Setup(id, Instantiate(playerPrefab), conn, true);
            // The player object is made as soon as the link opens, and only the owning client is
            // told to spawn it. UNet waits for the client to ask for a player and then spawns it
            // on every ready client.
            conn.Send(NetworkConnection.Message(Spawn, id, 0, null, null));
        }

        void ServerReceived(NetworkConnection conn, BinaryReader r)
        {
            if (!connections.Contains(conn)) return;
            NetworkBehaviour nb = Receive(r, Command, true, out string method, out object[] args);
            if (nb == null) return;
            if (nb.owner != conn) Debug.LogWarning("Command " + method + " from " + conn + " for an object it does not own");
            else nb.Run(method, args);
        }

        public void StopServer()
        {
            if (listener == null) return;
            listener.Stop(); listener = null;
            foreach (NetworkConnection c in connections) c.Close();
            connections.Clear();
            DestroyObjects(s => s.server, false);
            Debug.Log("NetworkManager: server stopped");
        }

        /// <summary>
        /// Returns nothing, where UNet's StartClient returns the NetworkClient it made.
        /// </summary>
        public void StartClient()
        {
            if (client != null) return;
            string host = networkAddress; int port = networkPort;
            var conn = client = new NetworkConnection(0, host);
            Debug.Log("NetworkManager: client connecting to " + host + ":" + port);
            conn.Open(() => new TcpClient(host, port), inbox,
                c => { if (c == client) OnClientConnect(c); else c.Close(); },
                ClientReceived,
                c => { if (c == client) { OnClientDisconnect(c); StopClient(); } });
        }

        void ClientReceived(NetworkConnection conn, BinaryReader r)
        {
            if (conn != client) return;
            NetworkBehaviour nb = Receive(r, Rpc, false, out string method, out object[] args);
            nb?.Run(method, args);
        }

        public void StopClient()
        {
            if (client == null) return;
            client.Close(); client = null;
            DestroyObjects(s => !s.server, true);
            Debug.Log("NetworkManager: client stopped");
        }

        // Reads a message; spawns on a Spawn, else returns the addressed NetworkBehaviour of a Command or Rpc.
        NetworkBehaviour Receive(BinaryReader r, byte expected, bool server, out string method, out object[] args)
        {
            byte kind = r.ReadByte(); uint id = r.ReadUInt32(); int index = r.ReadInt32();
            method = r.ReadString();
            args = new object[r.ReadInt32()];
            for (int i = 0; i < args.Length; i++) args[i] = NetworkConnection.Read(r);
            if (kind == Spawn && !server)
            {
                if (playerPrefab == null) Debug.LogError("NetworkManager: no playerPrefab to spawn object " + id);
                else Setup(id, Instantiate(playerPrefab), client, false);
                return null;
            }
            if (kind != expected || !spawned.TryGetValue(id, out Spawned s) || s.server != server || s.go == null || index >= s.behaviours.Length)
            {
                Debug.LogWarning("NetworkManager: dropped message " + kind + " " + method + " for object " + id);
                return null;
            }
            return s.behaviours[index];
        }

        void Setup(uint id, GameObject go, NetworkConnection owner, bool server)
        {
            var s = new Spawned { go = go, owner = owner, server = server, behaviours = go.GetComponentsInChildren<NetworkBehaviour>(true) };
            spawned[id] = s;
            for (int i = 0; i < s.behaviours.Length; i++)
            {
                NetworkBehaviour nb = s.behaviours[i];
                nb.manager = this; nb.owner = owner; nb.index = i; nb.netId = id;
                // A host running both server and client here gets two separate objects, one per
                // side. UNet gives a host a single object that is both the server's and the local
                // player.
                nb.isServer = server; nb.isClient = nb.isLocalPlayer = nb.hasAuthority = !server;
            }
            foreach (NetworkBehaviour nb in s.behaviours)
                if (server) nb.OnStartServer();
                else { nb.OnStartClient(); nb.OnStartLocalPlayer(); }
        }

        void DestroyObjects(Func<Spawned, bool> which, bool notify)
        {
            foreach (var pair in spawned.Where(p => which(p.Value)).ToArray())
            {
                spawned.Remove(pair.Key);
                if (pair.Value.go == null) continue;
                if (notify) foreach (NetworkBehaviour nb in pair.Value.behaviours) nb.OnNetworkDestroy();
                Destroy(pair.Value.go);
            }
        }

        internal void SendToServer(NetworkBehaviour nb, string method, object[] args)
        {
            if (client == null) { Debug.LogWarning("Command " + method + " with no connection to a server"); return; }
            client.Send(NetworkConnection.Message(Command, nb.netId, nb.index, method, args));
        }

        internal void SendToClients(NetworkBehaviour nb, string method, object[] args)
        {
            byte[] m = NetworkConnection.Message(Rpc, nb.netId, nb.index, method, args);
            foreach (NetworkConnection c in connections.ToArray()) c.Send(m);
        }
    }
}
