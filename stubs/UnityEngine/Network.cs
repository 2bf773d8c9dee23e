// Stand-in for the legacy UnityEngine.Network: this device's player, whose address is the loopback one (the engine cannot be had here).
namespace UnityEngine
{
    public struct NetworkPlayer { public string ipAddress { get { return "127.0.0.1"; } } }
    public static class Network { public static NetworkPlayer player { get { return new NetworkPlayer(); } } }
}
