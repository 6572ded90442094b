// Stands in for the Unity engine: legacy networking. This process is its only peer.
namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }

	public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }

	[System.AttributeUsage(System.AttributeTargets.Method)]
	public class RPCAttribute : System.Attribute { }

	// Sends a call to the [RPC] method of that name on the object's behaviours; the stand-in has no other
	// peer, so only the modes that take in this process run it here. Each call sent is logged.
	public class NetworkView : Behaviour
	{
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Debug.Log("RPC " + name + " " + mode);
			bool here = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer);
			if (!here) return;
			foreach (Component c in gameObject.GetComponents(typeof(MonoBehaviour)))
			{
				System.Reflection.MethodInfo m = c.GetType().GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				if (m != null && m.IsDefined(typeof(RPCAttribute), true)) m.Invoke(c, args);
			}
		}
	}

	public static class Network
	{
		public static NetworkPeerType peerType { get; internal set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }

		public static void Disconnect() { peerType = NetworkPeerType.Disconnected; }
	}
}
