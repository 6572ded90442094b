// Stands in for the Unity engine: legacy networking. This process is its only peer.
namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }

	public static class Network
	{
		public static NetworkPeerType peerType { get; internal set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }

		public static void Disconnect() { peerType = NetworkPeerType.Disconnected; }
	}
}
