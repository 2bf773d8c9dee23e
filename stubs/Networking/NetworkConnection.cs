// Stand-in for UNet's NetworkConnection and its wire format (the engine's networking cannot be had here): one TCP link
// carrying length-prefixed messages, read on a background thread and handed to the main thread through a queue.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        public int connectionId;
        public string address;
        TcpClient tcp;
        NetworkStream stream;
        readonly object sendLock = new object();

        internal NetworkConnection(int connectionId, string address) { this.connectionId = connectionId; this.address = address; }
        public override string ToString() { return "connection " + connectionId + " (" + address + ")"; }

        // On a background thread: connect (or take the accepted socket), then read until the link ends.
        internal void Open(Func<TcpClient> connect, ConcurrentQueue<Action> inbox, Action<NetworkConnection> opened,
            Action<NetworkConnection, BinaryReader> received, Action<NetworkConnection> closed)
        {
            new System.Threading.Thread(() =>
            {
                try
                {
                    TcpClient t = connect();
                    t.NoDelay = true;
                    lock (sendLock) { tcp = t; stream = t.GetStream(); }
                    inbox.Enqueue(() => opened(this));
                    var r = new BinaryReader(stream);
                    while (true)
                    {
                        byte[] b = r.ReadBytes(r.ReadInt32());
                        inbox.Enqueue(() => received(this, new BinaryReader(new MemoryStream(b))));
                    }
                }
                catch (Exception) { }
                inbox.Enqueue(() => closed(this));
            }) { IsBackground = true, Name = "net " + connectionId }.Start();
        }

        internal void Send(byte[] message)
        {
            lock (sendLock)
            {
                if (stream == null) { Debug.LogWarning("Send on a " + this + " that is not open"); return; }
                try { stream.Write(BitConverter.GetBytes(message.Length)); stream.Write(message); }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException) { Close(); }
            }
        }

        internal void Close() { lock (sendLock) { tcp?.Close(); stream = null; } }

        // Message: kind, network id, index of the NetworkBehaviour on the object, method name, arguments.
        internal static byte[] Message(byte kind, uint netId, int index, string method, object[] args)
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            w.Write(kind); w.Write(netId); w.Write(index); w.Write(method ?? "");
            w.Write(args == null ? 0 : args.Length);
            if (args != null) foreach (object a in args) Write(w, a);
            return m.ToArray();
        }

        static void Write(BinaryWriter w, object v)
        {
            switch (v)
            {
                case null: w.Write((byte)0); break;
                case string s: w.Write((byte)1); w.Write(s); break;
                case bool b: w.Write((byte)2); w.Write(b); break;
                // Enums are sent as int, and Read gives them back as int rather than as the enum.
                // UNet's generated readers hand back each parameter's declared type.
                case Enum _: case int _: w.Write((byte)3); w.Write(Convert.ToInt32(v)); break;
                case float f: w.Write((byte)4); w.Write(f); break;
                case double d: w.Write((byte)5); w.Write(d); break;
                case Vector2 a: w.Write((byte)6); w.Write(a.x); w.Write(a.y); break;
                case Vector3 a: w.Write((byte)7); w.Write(a.x); w.Write(a.y); w.Write(a.z); break;
                case Quaternion q: w.Write((byte)8); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); break;
                // Any other non-primitive value throws here, although UNet's commands and RPCs
                // also carry types such as Color, Vector4, Rect and GameObject. The primitives
                // that reach this branch, such as long or byte, come back from Read as long.
                default:
                    if (!v.GetType().IsPrimitive) throw new ArgumentException("UNet cannot send a " + v.GetType().Name);
                    w.Write((byte)9); w.Write(Convert.ToInt64(v, CultureInfo.InvariantCulture)); break;
            }
        }

        internal static object Read(BinaryReader r)
        {
            switch (r.ReadByte())
            {
                case 1: return r.ReadString();
                case 2: return r.ReadBoolean();
                case 3: return r.ReadInt32();
                case 4: return r.ReadSingle();
                case 5: return r.ReadDouble();
                case 6: return new Vector2(r.ReadSingle(), r.ReadSingle());
                case 7: return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                case 8: return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                case 9: return r.ReadInt64();
                default: return null;
            }
        }
    }
}
