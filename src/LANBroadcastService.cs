using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

/// <summary>
/// Finds the remote-control server on the network: the server announces itself over UDP every
/// second, a client listens until it hears one (onFound with the sender's address) or is stopped,
/// calling onNone each time SearchTimeout passes without one.
/// </summary>
public class LANBroadcastService : MonoBehaviour
{
	public delegate void delJoinServer(string strIP);
	public delegate void delStartServer();

	// Where announcements are sent; a LAN setup would use its broadcast address.
	public string BroadcastAddress = "127.0.0.1";
	public int BroadcastPort = 25001;
	public float SearchTimeout = 10f;

	private const string Announcement = "RNetworkManager.Server";
	private UdpClient udp;
	private bool announcing;
	private float nextTime;
	private delJoinServer onFound;
	private delStartServer onNone;

	public void StartAnnounceBroadCasting()
	{
		StopBroadCasting();
		udp = new UdpClient();
		udp.EnableBroadcast = true;
		announcing = true;
		nextTime = 0;
	}

	public void StartSearchBroadCasting(delJoinServer onFound, delStartServer onNone)
	{
		StopBroadCasting();
		udp = new UdpClient();
		udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
		udp.Client.Bind(new IPEndPoint(IPAddress.Any, BroadcastPort));
		this.onFound = onFound;
		this.onNone = onNone;
		nextTime = Time.realtimeSinceStartup + SearchTimeout;
	}

	public void StopBroadCasting()
	{
		if (udp != null)
			udp.Close();
		udp = null;
		announcing = false;
		onFound = null;
		onNone = null;
	}

	void Update()
	{
		if (udp == null)
			return;
		if (announcing)
		{
			if (Time.realtimeSinceStartup < nextTime)
				return;
			nextTime = Time.realtimeSinceStartup + 1f;
			byte[] data = Encoding.ASCII.GetBytes(Announcement);
			try { udp.Send(data, data.Length, BroadcastAddress, BroadcastPort); }
			catch (SocketException e) { Debug.Log("LAN announce: " + e.Message); }
		}
		else if (udp.Available > 0)
		{
			IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
			byte[] data = udp.Receive(ref sender);
			if (Encoding.ASCII.GetString(data) == Announcement)
			{
				delJoinServer found = onFound;
				StopBroadCasting();
				found(sender.Address.ToString());
			}
		}
		else if (Time.realtimeSinceStartup > nextTime)
		{
			nextTime = Time.realtimeSinceStartup + SearchTimeout;
			onNone();
		}
	}

	void OnDestroy()
	{
		StopBroadCasting();
	}
}
