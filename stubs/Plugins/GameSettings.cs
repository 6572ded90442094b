// Stands in for GameSettings of the networking helper kit (a third-party asset): the settings of the
// server being hosted.
public static class GameSettings
{
	public static string motd = "";
	public static string description = "";
	public static string serverTitle = "";
	public static string IP = "";
	public static string password = "";
	public static int port;
	public static int players;

	public static void Clear()
	{
		motd = description = serverTitle = IP = password = "";
		port = players = 0;
	}
}
