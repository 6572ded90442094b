/*
 * Covers the server browser, hosting, joining, the lobby vote, quick match, rehosting after a
 * round and a dedicated server. Each test seeds the in-memory MasterServer through other_host,
 * builds the multiplayer_menu scene with menu, and runs frames until the menu has fetched and
 * shown the list. The results are read back from the row components, Network, MasterServer.hosts
 * and EngineHost's level list and log. The dedicated-server test first boots a separate dotnet
 * process and reads its output, then repeats the boot inside the test engine.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MultiplayerTests : EngineTest
{
	// A server of another process, as the master server lists it.
	static HostData other_host(string title, string comment, int players, int limit, int port, string password = "")
	{
		// The host is always at 127.0.0.1. passwordProtected is true for any non-empty password,
		// and the password is stored beside the host so a join attempt can check it.
		HostData h = new HostData { gameType = "block_zombie", gameName = title, comment = comment, connectedPlayers = players, playerLimit = limit, ip = new[] { "127.0.0.1" }, port = port, passwordProtected = password != "" };
		MasterServer.hosts.Add(h);
		MasterServer.passwords[h] = password;
		return h;
	}

	// multiplayer_menu, the lobby or the results, as the start makes it.
	static MultiplayerMenu2 menu(bool lobby = false, bool result = false)
	{
		MultiplayerMenu2 m = MultiplayerMenuScene.make(lobby, result);
		// Two frames let the menu scene run its start before the test presses anything.
		EngineHost.Frames(2);
		return m;
	}

	static entry_multiplay_server[] rows(MultiplayerMenu2 m) { return m.contents_map.GetComponentsInChildren(typeof(entry_multiplay_server)).Cast<entry_multiplay_server>().ToArray(); }

	/// <summary>
	/// Forty frames after the refresh give the host list time to arrive and the rows time to be
	/// built.
	/// </summary>
	static void refresh(MultiplayerMenu2 m) { m.button_refresh_all(); EngineHost.Frames(40); }

	[Fact]
	public void the_browser_lists_the_hosts_dedicated_first_then_by_players()
	{
		// Night, with 2 players and the D mark, is listed before Busy with 3, so being dedicated
		// outranks the player count. Busy's title gets a [PW] prefix because it has a password.
		other_host("Old lobby", "lobby#OK", 1, 7, 20001);
		other_host("Busy", "ingame#OK#0#1#2#5", 3, 3, 20002, "secret");
		other_host("Night", "ingame#OK#1#0#2#3", 2, 8, 20003);
		MultiplayerMenu2 m = menu();
		refresh(m);
		entry_multiplay_server[] r = rows(m);
		Assert.Equal(new[] { "Night", "[PW]Busy", "Old lobby" }, r.Select(e => e.title_obj.text));
		Assert.Equal("CLASSIC HILLS / FREE BATTLE", r[0].map_text.text);
		Assert.Equal("D", r[0].dedicated_text.text);
		Assert.Equal("3/3", r[1].players_text.text);
		Assert.Equal("CLASSIC TOWN / TEAM BATTLE", r[1].map_text.text);
		// The lobby-state server is shown last, on a red background.
		Assert.Equal(Color.red, r[2].bg_image.color);
		Assert.Equal("3 total servers", m.total_servers_text.text);
		// With the filter on, none of the three hosts is listed, and the count drops to 0.
		m.toggle_online_server_filter();
		refresh(m);
		Assert.Equal("0 total servers", m.total_servers_text.text);
	}

	[Fact]
	public void a_hosted_game_starts_its_server_loads_its_classic_stage_and_registers_its_round()
	{
		FmStatSharp.is_custom_map = true;
		FmStatManager.current_fm_file_path = "mine.fm";
		MultiplayerMenu2 m = menu();
		m.title_input.text = "";
		m.host_port_input.text = "20500";
		// One press of max players gives 4 network connections, and the listed limit of 5 counts
		// the host as well.
		m.max_players_up();
		m.toggle_use_password();
		m.password_input.text = "pw";
		m.game_mode_next();
		// Two presses of the default map end on classic_desert with background index 3. The
		// custom-map flag is switched off, and the earlier mine.fm is replaced.
		m.default_map_next();
		m.default_map_next();
		m.button_start_server();
		EngineHost.Frame();
		Assert.True(Network.isServer);
		Assert.Equal(4, Network.maxConnections);
		Assert.Equal(new[] { "loading" }, EngineHost.levels);
		Assert.Equal(5, FmStatSharp.current_game_stage.game_mode);
		Assert.Equal(("classic_desert.fhd", false, 3), (FmStatManager.current_fm_file_path, FmStatSharp.is_custom_map, FmStatSharp.stage_background_index));
		LevelScene.make(FmStatManager.current_fm_file_path);
		EngineHost.Frame();
		Assert.Equal("classic_desert", MyField.map_folder_name);
		HostData listed = MasterServer.hosts.Single();
		// The empty title is registered as NoTitle, and the listed port and password flag follow
		// the inputs.
		Assert.Equal(("NoTitle", "ingame#OK#0#2#2#5", 20500, true), (listed.gameName, listed.comment, listed.port, listed.passwordProtected));
		Assert.Equal((1, 5), (listed.connectedPlayers, listed.playerLimit));
	}

	[Fact]
	public void a_browser_opened_again_lists_the_servers_at_once()
	{
		other_host("Night", "ingame#OK#1#0#2#3", 2, 8, 20003);
		// The first menu is destroyed after its start, so the second one's frames must list Night
		// without another refresh.
		Object.Destroy(menu().gameObject);
		MultiplayerMenu2 m = menu();
		EngineHost.Frames(40);
		Assert.Equal("Night", rows(m).Single().title_obj.text);
	}

	[Fact]
	public void joining_connects_asks_for_a_password_and_refuses_old_or_full_servers()
	{
		other_host("Open", "ingame#OK#0#0#2#3", 1, 4, 20011);
		other_host("Locked", "ingame#OK#0#0#2#3", 1, 4, 20012, "pw");
		// Old differs from Open only by a 1 where Open has a 2 in its fifth comment field. Joining
		// it fails at once with the incompatible-version message.
		other_host("Old", "ingame#OK#0#0#1#3", 1, 4, 20013);
		other_host("Full", "ingame#OK#0#0#2#3", 4, 4, 20014);
		MultiplayerMenu2 m = menu();
		refresh(m);
		entry_multiplay_server[] r = rows(m);
		r.Single(e => e.title_obj.text == "Old").button_select();
		m.button_join_server();
		Assert.Equal("The server version is incompatible.", m.dialog_error_obj.GetComponent<lordevan_dialog_error>().text_mes.text);
		r.Single(e => e.title_obj.text == "Full").button_select();
		m.button_join_server();
		// Joining the full server shows the error panel after a frame and leaves the peer
		// disconnected. The cancel button closes it before the next attempt.
		EngineHost.Frame();
		Assert.True(m.ugui_error_panel.activeSelf);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		m.button_failed_cancel();
		r.Single(e => e.title_obj.text == "[PW]Locked").button_select();
		m.button_join_server();
		EngineHost.Frame();
		Assert.True(m.ugui_password_panel.activeSelf);
		m.join_password_input.text = "pw";
		// Only after the correct password is submitted does the client connect and load the
		// loading level as a non-local game.
		m.button_submit_password();
		EngineHost.Frame();
		Assert.True(Network.isClient);
		Assert.Equal(new[] { "loading" }, EngineHost.levels);
		Assert.False(FmStatSharp.is_local_game);
	}

	[Fact]
	public void the_lobby_hosts_when_alone_gathers_names_and_votes_and_rehosts_into_the_winning_map()
	{
		MultiplayerMenu2 m = menu(lobby: true);
		// Alone in the lobby for 60 frames, the menu starts hosting and lists itself with the
		// lobby comment. The player list holds only the local Player.
		EngineHost.Frames(60);
		Assert.True(Network.isServer);
		Assert.Equal("lobby#OK", MasterServer.hosts.Single().comment);
		Assert.Equal("Player", MultiplayerMenu2.playerList.Single().playerName);
		m.TellOurName("Bo", new NetworkPlayer { index = 1 }, 0, 0, 0, 0, 0, 0);
		// Bo's vote and the local vote_b both go to one map, so its label reads 2.
		m.vote_map(new NetworkPlayer { index = 1 }, 2);
		m.vote_b();
		Assert.Equal("2", m.vote_b_num_label.GetComponent<UILabel>().text);
		// The frames are split 21 and 6 at one second each. The test expects the goto_game RPC to
		// be buffered for others and the winning .fhd map to be set by the end of them.
		EngineHost.Frames(21, 1f);
		EngineHost.Frames(6, 1f);
		Assert.Equal(new[] { "loading" }, EngineHost.levels);
		Assert.EndsWith(".fhd", FmStatManager.current_fm_file_path);
		Assert.Contains("RPC goto_game OthersBuffered", EngineHost.log);
	}

	[Fact]
	public void a_quick_match_joins_a_server_with_room_rather_than_a_full_one()
	{
		other_host("Full", "lobby#OK", 4, 4, 20021);
		HostData filling = other_host("Filling", "lobby#OK", 3, 4, 20023);
		other_host("Room", "lobby#OK", 2, 4, 20022);
		MultiplayerMenu2 m = MultiplayerMenuScene.make(lobby: true);
		while (!EngineHost.log.Any(l => l.StartsWith("Now host list received"))) EngineHost.Frame();
		filling.connectedPlayers = 4;
		EngineHost.Frames(10, 0.5f);
		Assert.True(Network.isClient);
		Assert.Equal(20022, MultiplayerMenu2.currentHostData.port);
		// Filling, the fuller server with room, is tried first and refused with
		// TooManyConnectedPlayers. The client ends on Room's port, and the full server is never
		// contacted.
		Assert.Contains(EngineHost.log, l => l.StartsWith("OnFinalFailedToConnect=Attempting to connect to [127.0.0.1:20023]: TooManyConnectedPlayers"));
		Assert.DoesNotContain(EngineHost.log, l => l.Contains(":20021]"));
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void after_an_online_round_the_server_rehosts_the_next_map()
	{
		FmStatSharp.is_local_game = false;
		MultiplayerMenu2.selected_map_index = 0;
		// A server is already running before the results menu opens, as it would be after an
		// online round.
		new GameObject("kit").AddComponent<MultiplayerFunctions>().StartServer("", 20600, 3, false);
		MultiplayerMenu2 m = menu(result: true);
		// Eleven one-second frames pass, and the results menu then loads the next level, still as
		// server, with classic_town.fhd chosen after selected index 0.
		EngineHost.Frames(11, 1f);
		Assert.Equal(new[] { "loading" }, EngineHost.levels);
		Assert.True(Network.isServer);
		Assert.Equal("classic_town.fhd", FmStatManager.current_fm_file_path);
	}

	[Fact]
	public void a_dedicated_server_boots_from_its_arguments_hosts_and_runs_round_after_round()
	{
		string dll = Path.Combine(System.AppContext.BaseDirectory, "example.dll");
		// The child process gets the data directory through its environment and boots from
		// command-line arguments only. Its standard output is read line by line until the
		// RegisterHost line.
		Process p = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" -nog -port 20700 -name Night -passwd pw -maxp 5") { RedirectStandardOutput = true, Environment = { ["UNITY_DATA_PATH"] = data_dir } });
		string line, output = "";
		while ((line = p.StandardOutput.ReadLine()) != null && !line.StartsWith("RegisterHost")) output += line + "\n";
		// Kill(true) ends the whole process tree, so no server keeps its port after the read.
		p.Kill(true);
		Assert.Contains("port : 20700", output);
		Assert.Contains("LoadLevel: in_game", output);
		Assert.StartsWith("RegisterHost: \"Night\" port 20700, password on", line);

		// The second half of the test repeats the boot in-process with the same settings set
		// directly on FmStatSharp. The empty server name must register as NoTitle.
		FmStatSharp.is_dedicated = FmStatSharp.is_batch_mode = true;
		FmStatSharp.server_port = 20700; FmStatSharp.server_name = ""; FmStatSharp.server_password = "pw"; FmStatSharp.server_player_max = 5;
		GameObject owner = new GameObject("owner_label", typeof(UILabel));
		owner.AddComponent<lordevan_change_label_dedicated>().change_text = "DEDICATED";
		GameObject hidden = new GameObject("join_button", typeof(lordevan_destroy_dedicated));
		EngineHost.Frame();
		Assert.Equal("DEDICATED", owner.GetComponent<UILabel>().text);
		// A destroyed Unity object compares as false, so this asserts the dedicated flag removed
		// the join button within one frame.
		Assert.False(hidden);
		play_scenes();
		new GameObject("Boot", typeof(hf_dedicated_server));
		EngineHost.Frames(5);
		Assert.Equal(new[] { "multiplayer_menu", "loading", "in_game" }, EngineHost.levels);
		Assert.True(Network.isServer && Network.isMessageQueueRunning);
		MultiplayerFunctions.SP.FetchHostList();
		Assert.Equal(("NoTitle", 20700), (MultiplayerFunctions.SP.GetHostData().Single().gameName, MultiplayerFunctions.SP.GetHostData().Single().port));
		// 330 one-second frames are enough for a whole round to finish and for the server to pass
		// through menu_result into the next game, keeping its password.
		EngineHost.Frames(330, 1f);
		Assert.Equal(new[] { "multiplayer_menu", "loading", "in_game", "menu_result", "loading", "in_game" }, EngineHost.levels);
		Assert.True(MasterServer.hosts.Single().passwordProtected);
		Assert.Empty(EngineHost.exceptions);
	}
}
