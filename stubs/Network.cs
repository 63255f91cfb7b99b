// Stand-in for the engine's legacy networking (Unity 4's UnityEngine.Network), which these machines
// lack: a plain TCP link on this machine's loopback. An address outside 127.0.0.0/8 is taken as
// 127.0.0.1, so no run reaches another machine. Messages are handled in the frame, on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace UnityEngine
{
	public enum NetworkPeerType
	{
		Disconnected,
		Server,
		Client
	}

	public enum RPCMode
	{
		Server,
		Others,
		All
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	public struct NetworkPlayer
	{
		internal int index;
		public string ipAddress { get { return "127.0.0.1"; } }
		public override string ToString() { return index.ToString(); }
	}

	public class NetworkView : Component
	{
		/// <summary>Sent to the peers by this object's name; with RPCMode.All it also runs here.</summary>
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			// Only the object and method names are sent here and args are dropped, whereas Unity
			// passes the arguments to the called method.
			Network.Send("RPC " + gameObject.name + " " + name);
			if (mode == RPCMode.All)
				Network.RunRpc(gameObject.name, name);
		}
	}

	public static class Network
	{
		static TcpListener listener;
		static readonly List<TcpClient> peers = new List<TcpClient>();
		static readonly Dictionary<TcpClient, StringBuilder> received = new Dictionary<TcpClient, StringBuilder>();
		static bool connectedNews;

		public static NetworkPeerType peerType { get; private set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
		public static NetworkPlayer player { get { return new NetworkPlayer { index = isClient ? 1 : 0 }; } }

		/// <summary>On a server its clients, on a client its server.</summary>
		public static NetworkPlayer[] connections
		{
			get { return peers.Select((p, i) => new NetworkPlayer { index = isServer ? i + 1 : 0 }).ToArray(); }
		}

		/// <summary>
		/// Always 0 here, unlike Unity, which returns the measured ping in milliseconds.
		/// </summary>
		public static int GetLastPing(NetworkPlayer player) { return 0; }

		/// <summary>
		/// The connections limit and useNat are ignored, so any number of clients is accepted,
		/// whereas Unity refuses clients beyond the limit.
		/// </summary>
		public static void InitializeServer(int connections, int listenPort, bool useNat)
		{
			try
			{
				listener = new TcpListener(IPAddress.Loopback, listenPort);
				listener.Start();
				peerType = NetworkPeerType.Server;
			}
			catch (SocketException e)
			{
				listener = null;
				Debug.LogError("Failed to initialize server on port " + listenPort + ": " + e.Message);
			}
		}

		public static void Connect(string IP, int remotePort)
		{
			IPAddress address;
			if (!IPAddress.TryParse(IP, out address) || !IPAddress.IsLoopback(address))
				address = IPAddress.Loopback;
			TcpClient client = new TcpClient();
			try
			{
				if (!client.ConnectAsync(address, remotePort).Wait(3000))
					throw new TimeoutException("timed out");
				Add(client);
				peerType = NetworkPeerType.Client;
				connectedNews = true;
			}
			catch (Exception e)
			{
				// A failure is only logged here, whereas Unity also sends OnFailedToConnect to the
				// scripts.
				client.Close();
				Debug.LogError("Failed to connect to " + address + ":" + remotePort + ": " + (e.InnerException ?? e).Message);
			}
		}

		/// <summary>Closes every link; OnDisconnectedFromServer goes to the scene while isServer is still true.</summary>
		public static void Disconnect()
		{
			if (peerType == NetworkPeerType.Disconnected)
				return;
			foreach (TcpClient p in peers)
				p.Close();
			peers.Clear();
			received.Clear();
			if (listener != null)
				listener.Stop();
			listener = null;
			Engine.Broadcast("OnDisconnectedFromServer");
			peerType = NetworkPeerType.Disconnected;
		}

		static void Add(TcpClient client)
		{
			peers.Add(client);
			received[client] = new StringBuilder();
		}

		internal static void Send(string message)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(message + "\n");
			foreach (TcpClient p in peers)
				p.GetStream().Write(bytes, 0, bytes.Length);
		}

		internal static void RunRpc(string objectName, string method)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && c.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Any(m => m.Name == method && m.IsDefined(typeof(RPC), true)))
					Engine.Send((MonoBehaviour)c, method, null);
		}

		/// <summary>Takes new clients, runs the RPCs that arrived, and notices a link that closed.</summary>
		internal static void Poll()
		{
			// No OnPlayerConnected is sent here for a new client, whereas Unity sends it on the
			// server.
			while (listener != null && listener.Pending())
				Add(listener.AcceptTcpClient());
			if (connectedNews)
			{
				connectedNews = false;
				Engine.Broadcast("OnConnectedToServer");
			}
			foreach (TcpClient p in peers.ToArray())
			{
				Socket s = p.Client;
				bool closed = s.Poll(0, SelectMode.SelectRead) && s.Available == 0;
				if (s.Available > 0)
				{
					byte[] bytes = new byte[s.Available];
					s.Receive(bytes);
					received[p].Append(Encoding.UTF8.GetString(bytes));
				}
				string text = received[p].ToString();
				int end = text.LastIndexOf('\n');
				received[p].Remove(0, end + 1);
				foreach (string line in text.Substring(0, end + 1).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] words = line.Split(' ');
					RunRpc(words[1], words[2]);
				}
				if (closed)
				{
					peers.Remove(p);
					p.Close();
					if (isClient)
						Disconnect();
				}
			}
		}
	}
}
