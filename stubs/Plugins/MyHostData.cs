// Stands in for MyHostData of the networking helper kit (a third-party asset): one server of the
// browser's list, with the fields the menu reads from its host comment.
using UnityEngine;

public class MyHostData
{
	public HostData realHostData;
	public string title = "";
	public string comment = "";
	public string[] IP = new string[0];
	public int port;
	public int maxPlayers;
	public int connectedPlayers;
	public bool passwordProtected;
	public bool useNAT;
	public string gameStat = "";
	public string testKbn = "";
	public bool isDedicated;
	public int map_index = -1;
	public int multi_version;
	public int game_mode;
	public float ping_time;
}
