// Stands in for the Unity engine: legacy networking, inside this process. It is the only peer
// there is: a server it starts is put into the in-process master list by RegisterHost, and a
// client connects to an entry of that list. No address is used.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }

	public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }

	public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15, AlreadyConnectedToServer = 16, TooManyConnectedPlayers = 18, InvalidPassword = 23, AlreadyConnectedToAnotherServer = -1 }

	public enum ConnectionTesterStatus { Error = -2, Undetermined = -1, PrivateIPNoNATPunchthrough = 0, PrivateIPHasNATPunchthrough = 1, PublicIPIsConnectable = 2, PublicIPPortBlocked = 3, PublicIPNoServerStarted = 4, LimitedNATPunchthroughPortRestricted = 5, LimitedNATPunchthroughSymmetric = 6, NATpunchthroughFullCone = 7, NATpunchthroughAddressRestrictedCone = 8 }

	[System.AttributeUsage(System.AttributeTargets.Method)]
	public class RPCAttribute : System.Attribute { }

	// A peer of the game; this process is player 0.
	public struct NetworkPlayer
	{
		internal int index;
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override bool Equals(object o) { return o is NetworkPlayer p && p.index == index; }
		public override int GetHashCode() { return index; }
		public override string ToString() { return index.ToString(); }
	}

	public struct NetworkViewID
	{
		internal int id;
		public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.id == b.id; }
		public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.id != b.id; }
		public override bool Equals(object o) { return o is NetworkViewID v && v.id == id; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return "ViewID " + id; }
	}

	// Every server of the stand-in lives in this process, at its loopback address: a ping there is
	// answered at once, and any other address gets no answer (time -1).
	public sealed class Ping
	{
		public readonly string ip;
		public Ping(string address) { ip = address; }
		public bool isDone { get { return true; } }
		public int time { get { return ip == "127.0.0.1" ? 0 : -1; } }
	}

	// A server of the master server's list.
	public class HostData
	{
		public bool useNat;
		public string gameType = "";
		public string gameName = "";
		public int connectedPlayers;
		public int playerLimit;
		public string[] ip = new string[0];
		public int port;
		public bool passwordProtected;
		public string comment = "";
	}

	// Sends a call to the [RPC] method of that name on the object's behaviours; with no other peer,
	// only the modes that take in this process run it here. Each call sent is logged; while someone
	// plays the other peers (sent is set), each call for them is kept there to hand over (receive).
	public class NetworkView : Behaviour
	{
		public NetworkViewID viewID;

		internal static List<KeyValuePair<string, object[]>> sent;

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Debug.Log("RPC " + name + " " + mode);
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer)) run(name, args);
			if (sent != null && (mode != RPCMode.Server || !Network.isServer)) sent.Add(new KeyValuePair<string, object[]>(name, args));
		}

		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			Debug.Log("RPC " + name + " to " + target);
			if (target == Network.player) run(name, args);
			else if (sent != null) sent.Add(new KeyValuePair<string, object[]>(name, args));
		}

		// A call from another peer arrives.
		internal void receive(KeyValuePair<string, object[]> call) { run(call.Key, call.Value); }

		void run(string name, object[] args)
		{
			foreach (Component c in gameObject.GetComponents(typeof(MonoBehaviour)))
			{
				System.Reflection.MethodInfo m = c.GetType().GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				if (m != null && m.IsDefined(typeof(RPCAttribute), true)) m.Invoke(c, args);
			}
		}
	}

	public static class Network
	{
		static int last_view_id;

		public static NetworkPeerType peerType { get; internal set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
		public static string incomingPassword = "";
		public static int maxConnections;
		public static bool isMessageQueueRunning = true;
		internal static int port;

		public static NetworkViewID AllocateViewID() { return new NetworkViewID { id = ++last_view_id }; }

		public static void InitializeSecurity() { }

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			maxConnections = connections;
			port = listenPort;
			peerType = NetworkPeerType.Server;
			EngineHost.broadcast("OnServerInitialized", null);
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData hostData, string password) { return Connect(hostData.ip, hostData.port, password); }

		public static NetworkConnectionError Connect(string[] IPs, int remotePort, string password) { return Connect(IPs[IPs.Length - 1], remotePort, password); }

		// Only a host of the master list is there to connect to; its answer comes as a message in the
		// next frame, as the engine's does, and until then the peer is connecting.
		public static NetworkConnectionError Connect(string IP, int remotePort, string password)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			peerType = NetworkPeerType.Connecting;
			answer = () =>
			{
				HostData host = MasterServer.hosts.Find(h => (h.ip[h.ip.Length - 1] == IP || IP == "localhost") && h.port == remotePort);
				NetworkConnectionError error = host == null ? NetworkConnectionError.ConnectionFailed
					: host.passwordProtected && MasterServer.passwords[host] != password ? NetworkConnectionError.InvalidPassword
					: host.connectedPlayers >= host.playerLimit ? NetworkConnectionError.TooManyConnectedPlayers
					: NetworkConnectionError.NoError;
				peerType = error == NetworkConnectionError.NoError ? NetworkPeerType.Client : NetworkPeerType.Disconnected;
				if (error != NetworkConnectionError.NoError) EngineHost.broadcast("OnFailedToConnect", error);
				else EngineHost.broadcast("OnConnectedToServer", null);
			};
			return NetworkConnectionError.NoError;
		}

		// The connect waiting for its answer, given at the start of a frame.
		internal static System.Action answer;

		internal static void answer_connect()
		{
			System.Action a = answer;
			answer = null;
			if (a != null) a();
		}

		public static void Disconnect()
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			if (isServer) MasterServer.UnregisterHost();
			answer = null;
			peerType = NetworkPeerType.Disconnected;
			EngineHost.broadcast("OnDisconnectedFromServer", null);
		}

		public static void RemoveRPCs(NetworkPlayer playerToRemove, int group) { }

		public static void RemoveRPCs(NetworkViewID viewID) { }

		public static void DestroyPlayerObjects(NetworkPlayer playerToDestroy) { }

		public static void Destroy(GameObject gameObject) { Object.Destroy(gameObject); }
	}

	// The master server's list, kept in this process. A host's players and its player limit both
	// count the server's own (its connections and the server).
	public static class MasterServer
	{
		internal static readonly List<HostData> hosts = new List<HostData>();
		internal static readonly Dictionary<HostData, string> passwords = new Dictionary<HostData, string>();
		static HostData registered;
		static HostData[] polled = new HostData[0];

		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			if (!Network.isServer) { Debug.LogError("It's not possible to register a host until it is running."); return; }
			UnregisterHost();
			registered = new HostData { gameType = gameTypeName, gameName = gameName, comment = comment, ip = new[] { "127.0.0.1" }, port = Network.port, playerLimit = Network.maxConnections + 1, connectedPlayers = 1, passwordProtected = Network.incomingPassword != "" };
			passwords[registered] = Network.incomingPassword;
			hosts.Add(registered);
			Debug.Log("RegisterHost: \"" + gameName + "\" port " + registered.port + ", password " + (registered.passwordProtected ? "on" : "off") + ", " + registered.playerLimit + " players");
		}

		public static void UnregisterHost()
		{
			if (registered != null) { hosts.Remove(registered); passwords.Remove(registered); }
			registered = null;
		}

		public static void RequestHostList(string gameTypeName) { polled = hosts.FindAll(h => h.gameType == gameTypeName).ToArray(); }

		public static HostData[] PollHostList() { return polled; }

		public static void ClearHostList() { polled = new HostData[0]; }

		internal static void reset() { hosts.Clear(); passwords.Clear(); registered = null; polled = new HostData[0]; }
	}
}
