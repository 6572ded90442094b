// Stands in for MultiplayerFunctions of the networking helper kit (a third-party asset): starting a
// server, the master server's host list and connecting, on the engine's networking. The kit sits on
// an object of the scene and is reached through SP.
using UnityEngine;

public class MultiplayerFunctions : MonoBehaviour
{
	public delegate void VoidDelegate();

	public static MultiplayerFunctions SP;

	// Nothing stands between this process and its peers, so the connection test passes at once.
	public static bool hasTestedNAT;

	public int defaultServerPort = 25000;

	public string gameType = "block_zombie";

	public ConnectionTesterStatus connectionTestResult = ConnectionTesterStatus.Undetermined;

	VoidDelegate host_list_delegate;
	VoidDelegate failed_delegate;
	bool connecting;
	bool received_host_list;
	float last_connect_time;
	string[] last_ip = new string[] { "" };
	int last_port;
	NetworkConnectionError last_error = NetworkConnectionError.NoError;

	public virtual void Awake()
	{
		SP = this;
		connectionTestResult = ConnectionTesterStatus.PublicIPIsConnectable;
		hasTestedNAT = true;
	}

	// The list is fetched once someone listens for it.
	public virtual void Update()
	{
		if (!received_host_list && host_list_delegate != null) FetchHostList();
	}

	// Each new listener (a browser opened again) gets the list fetched anew.
	public virtual void SetHostListDelegate(VoidDelegate listener)
	{
		host_list_delegate = listener;
		received_host_list = false;
	}

	public virtual void FetchHostList()
	{
		MasterServer.RequestHostList(gameType);
		received_host_list = true;
		if (host_list_delegate != null) host_list_delegate();
	}

	public virtual HostData[] GetHostData() { return MasterServer.PollHostList(); }

	public virtual bool HasReceivedHostList() { return received_host_list; }

	public virtual bool ReadyLoading() { return !connecting; }

	public virtual void RegisterHost(string title, string comment) { MasterServer.RegisterHost(gameType, title, comment); }

	public virtual void UnregisterHost() { MasterServer.UnregisterHost(); }

	public virtual void StartServer(string password, int port, int players, bool useNat)
	{
		Network.incomingPassword = password;
		Network.InitializeServer(players, port, useNat);
	}

	public virtual void DirectConnect(string ip, int port, string password, bool retry, VoidDelegate onFailed)
	{
		begin_connect(new string[] { ip }, port, onFailed);
		Network.Connect(ip, port, password);
	}

	public virtual void HostDataConnect(HostData host, string password, bool retry, VoidDelegate onFailed)
	{
		begin_connect(host.ip, host.port, onFailed);
		Network.Connect(host, password);
	}

	void begin_connect(string[] ip, int port, VoidDelegate onFailed)
	{
		last_ip = ip;
		last_port = port;
		failed_delegate = onFailed;
		last_error = NetworkConnectionError.NoError;
		last_connect_time = Time.realtimeSinceStartup;
		connecting = true;
	}

	public virtual bool IsConnecting() { return connecting; }

	public virtual void CancelConnection() { connecting = false; }

	public virtual float TimeSinceLastConnect() { return Time.realtimeSinceStartup - last_connect_time; }

	public virtual string[] LastIP() { return last_ip; }

	public virtual int LastPort() { return last_port; }

	public virtual NetworkConnectionError LastConnectionError() { return last_error; }

	public virtual void OnConnectedToServer() { connecting = false; }

	public virtual void OnFailedToConnect(NetworkConnectionError error)
	{
		connecting = false;
		last_error = error;
		if (failed_delegate != null) failed_delegate();
	}
}
