/*
 * Runs a Unity legacy-networking multiplayer menu in three modes set by inspector flags: a server
 * browser and host form (neither flag), an automatic lobby (is_lobby) and a post-match result
 * screen (is_result). Host lists from MultiplayerFunctions.SP arrive through FullHostListReceived,
 * and ReloadHosts parses each host's '#'-separated comment into a MyHostData, sorts the list and
 * builds UI entries from it. In the lobby a peer either joins a compatible server at random or
 * hosts one; TellOurName and remove_player_name RPCs keep the static playerList in step, which
 * drives the eight character slots and the two-map vote. On the server, when next_map_time runs
 * out, goto_game is sent and hosting restarts, and OnServerInitialized then loads the stage with
 * the most votes. Static fields carry host settings, the selected map and the chosen host across
 * scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class MultiplayerMenu2 : MonoBehaviour
{
	/// <summary>
	/// When true, Update calls manage_ugui_objs every frame to switch the connecting, error and
	/// password panels and to copy ping results into the host entries.
	/// </summary>
	public bool hide_old_gui;
	/// <summary>
	/// One Ping per entry of hostDataList, in the same order, built by InitializePings after the
	/// list is sorted.
	/// </summary>
	private Ping[] ServerPing;
	/// <summary>
	/// Stays false until InitializePings creates pings; until then manage_ugui_objs gives every
	/// host a ping_time of -2.
	/// </summary>
	private bool ping_init;
	

	//Host
	private int hostPlayers = 16;
	/// <summary>
	/// Title used when the lobby starts hosting on its own, from OnGUI or StartJoinRandom.
	/// </summary>
	private string hostSettingTitle = "No name";

	// Current submenu
	private string currentSubMenu = string.Empty;

	private int levelNrToLoad = -1;
	/// <summary>
	/// Result-screen mode: Awake advances the map and Update counts down to a rehost or reconnect.
	/// </summary>
	public bool is_result;
	public bool is_lobby;
	/// <summary>
	/// Set once a match load is pending; Update then counts host_wait_time down and calls
	/// rehost_game, and OnServerInitialized and OnConnectedToServer go to the loading scene instead
	/// of the lobby.
	/// </summary>
	public bool is_next_loading;
	/// <summary>
	/// Countdown in seconds shown floored in next_label_comp; reset to 20 s after each expiry and
	/// while the lobby has fewer than two players.
	/// </summary>
	public float next_map_time = 10.0f;
	public GUISkin my_skin;
	[System.NonSerialized]
	public static int selected_map_index;
	[System.NonSerialized]
	public static int max_map_index = 6;

	[System.NonSerialized]
	public static bool is_from_browser;
	public GameObject next_label;
	public Text next_label_comp;

	//for lobby character disp
	public string playerName;
	[System.NonSerialized]
	public static System.Collections.Generic.List<FPSPlayerNodeFm> playerList = new System.Collections.Generic.List<FPSPlayerNodeFm>();
	/// <summary>
	/// Six skin indices of the local player, sent with TellOurName; the RPC calls read indices 0 to
	/// 5.
	/// </summary>
	public int[] chara_skin_ind;
	/// <summary>
	/// Name labels for the eight lobby slots, found by scene name in Start; each shows a player
	/// name or "-".
	/// </summary>
	public UILabel label_name_00_comp;
	public UILabel label_name_01_comp;
	public UILabel label_name_02_comp;
	public UILabel label_name_03_comp;
	public UILabel label_name_04_comp;
	public UILabel label_name_05_comp;
	public UILabel label_name_06_comp;
	public UILabel label_name_07_comp;

	//for lobby next map voting
	public GameObject vote_a_btn;
	public GameObject vote_b_btn;
	public GameObject vote_a_num_label;
	public GameObject vote_b_num_label;
	public GameObject vote_cursor_obj;
	/// <summary>
	/// Labels that show the vote counts, taken from vote_a_num_label and vote_b_num_label in Start.
	/// </summary>
	private UILabel vote_a_label_comp;
	private UILabel vote_b_label_comp;
	private int vote_a_num = 0;
	private int vote_b_num = 0;
	/// <summary>
	/// The two candidate stages; only the server fills them, in init_vote, and OnServerInitialized
	/// loads whichever one next_map picks.
	/// </summary>
	private GameStage a_stage;
	private GameStage b_stage;

	/// <summary>
	/// Character models of the eight lobby slots, found by scene name in Start; refresh_players
	/// activates one per player.
	/// </summary>
	private GameObject chara00_obj;
	private GameObject chara01_obj;
	private GameObject chara02_obj;
	private GameObject chara03_obj;
	private GameObject chara04_obj;
	private GameObject chara05_obj;
	private GameObject chara06_obj;
	private GameObject chara07_obj;
	
	/// <summary>
	/// 1 or 2, recomputed every lobby frame; it becomes 2 only when map B has strictly more votes,
	/// so a tie, e.g. 2 to 2, picks map A.
	/// </summary>
	public int next_map = 1;
	/// <summary>
	/// Seconds left before rehost_game runs once is_next_loading is set; goto_game and
	/// init_lobby_action reset it to HOST_WAIT_DURATION.
	/// </summary>
	private float host_wait_time = 4.0f;
	private float HOST_WAIT_DURATION = 4.0f;
	/// <summary>
	/// hasParsedHostListOnce as seen on the previous OnGUI pass, so OnGUI can notice the moment the
	/// first host list arrives.
	/// </summary>
	private bool pre_is_host_received = false;
	/// <summary>
	/// Raised for one pass when the first host list arrives; OnGUI consumes it once NAT testing is
	/// done.
	/// </summary>
	private bool is_ok_to_start = false;
	
	//new stuff

	private string currentGUIMethod = "join";
	private Vector2 JoinScrollPosition = Vector2.zero;
	/// <summary>
	/// Parsed host entries, rebuilt by ReloadHosts and kept sorted with dedicated hosts first.
	/// </summary>
	private System.Collections.Generic.List<MyHostData> hostDataList = new System.Collections.Generic.List<MyHostData>();
	[System.NonSerialized]
	public static int joinPort;
	[System.NonSerialized]
	public static string joinIP = string.Empty;
	private string joinPW = string.Empty;
	private bool joinUsePW;
	[System.NonSerialized]
	public static bool is_rotate_map = true;
	/// <summary>
	/// Error lines appended by OnFinalFailedToConnect; while it is not empty manage_ugui_objs keeps
	/// the error or password panel open, until button_failed_cancel clears it.
	/// </summary>
	private string failConnectMesage = string.Empty;
	/// <summary>
	/// When false, set_all_entries lists only hosts with a private-range address.
	/// </summary>
	private bool is_show_global = true;

	public GameObject ugui_connecting_panel;
	public Text connecting_mes_text;
	public GameObject ugui_error_panel;
	public GameObject ugui_password_panel;
	public InputField join_password_input;
	
	// True while the Join Random process
	private bool joiningRandomGame = false;
	// The game number that is currently being tested
	private int randConnectNr = 0;
	[System.NonSerialized]
	public static HostData currentHostData = null;
	// Last error returned by the client
	private NetworkConnectionError lastConnectError;
	/// <summary>
	/// Makes lobby failures alternate: the first failed connection calls rehost_game, the next one
	/// resets the lobby with init_lobby_action.
	/// </summary>
	private bool try_once = false;
	
	// If the Host filtered list has been received at least once.
	private bool hasParsedHostListOnce = false;
	// To deny two simultanous calls to ReloadHost()
	private bool parsingHostList = false;

	public GameObject contents_map;
	public GameObject entry_map_prefab;
	public GameObject entry_no_servers_prefab;
	/// <summary>
	/// Parsed entry of the selected server; button_join_server checks its multi_version.
	/// </summary>
	public MyHostData current_my_host_data;
	public Text total_servers_text;
	[System.NonSerialized]
	public static string hostTitle;
	private string hostMOTD;
	private string hostDescription;
	private string hostPW;
	[System.NonSerialized]
	public static int hostMaxPlayers;
	[System.NonSerialized]
	public static int hostPort;
	private bool hostUsePassword;
	/// <summary>
	/// True when the host form has a custom map selected; it is passed to SetMultiplayerGameMode
	/// when connecting or hosting.
	/// </summary>
	[System.NonSerialized]
	public static bool is_custom_host;
	public Text toggle_online_server_filter_text; 
	public Text toggle_password_text;
	public GameObject input_password_obj;
	public Text max_players_text;
	/// <summary>
	/// Upper limit for max_players_up; init_ugui_values raises it by one on dedicated servers, e.g.
	/// 8 becomes 9.
	/// </summary>
	public int max_players_max = 8;
	public Text game_mode_text;
	/// <summary>
	/// Index into LordevanGameMode.multi_game_modes; game_mode_next and game_mode_pre wrap it at
	/// both ends.
	/// </summary>
	private int current_multi_game_mode_index;
	public Text map_name_text;
	public int current_stage_index = 0;
	public InputField title_input;
	public InputField host_port_input;
	public InputField password_input;
	public Text toggle_map_rotation_text; 
	public GameObject custom_map_select_panel; 
	public Text custom_map_text; 
	public GameObject dialog_error_obj;
	
	/// <summary>
	/// Runs before Start. Outside result mode it clears GameSettings and the browser flag; on a
	/// result screen it advances to the next map. The player name is cut to 10 characters, so a
	/// 12-character name keeps its first 10.
	/// </summary>
	public virtual void Awake() {
		if (FmStatSharp.is_dedicated) currentGUIMethod = "host";

		host_wait_time = HOST_WAIT_DURATION;

		if (!is_result) {
			GameSettings.Clear();
			is_from_browser = false;
		}
		else {
			// With rotation on and max_map_index 6, an index of 5 wraps to 0 and any lower index
			// goes up by one.
			select_next_map();
		}
		playerName = DataController.road_string("PlayerName","Player");
		if (playerName.Length > 10) playerName = playerName.Substring(0,10);
		this.hasParsedHostListOnce = false;
		this.pre_is_host_received = false;
		max_map_index = GameParams.CLLASIC_STAGES.Length;
	}
	
	/// <summary>
	/// Local result screens return at once and leave the network state alone. Otherwise it loads
	/// host defaults from PlayerPrefs, registers the host-list callback and, in lobby mode, looks
	/// up slot labels and models by scene name. Start throws if one of those objects is missing.
	/// Result screens stop before the browser UI is set up.
	/// </summary>
	public virtual void Start ()
	{
		if ((is_result)&&(FmStatSharp.is_local_game)) return;
		MineGameController.is_multiplayer = true;
		joinPort = MultiplayerFunctions.SP.defaultServerPort;
		joinIP = joinPW = string.Empty;
		this.hostDescription = PlayerPrefs.GetString("hostDescription","Servers description");
		this.hostMOTD = PlayerPrefs.GetString("hostMOTD","Servers message of the day");
		this.hostPW = PlayerPrefs.GetString("hostPassword",string.Empty);
		if (!is_result) {
			if (FmStatSharp.is_dedicated) {
				hostTitle = PlayerPrefs.GetString("hostTitle","Dedicated server");
				// Default player limits differ by role: 5 for a dedicated server and 4 for a guest
				// host, unless PlayerPrefs holds a value.
				hostMaxPlayers = PlayerPrefs.GetInt("hostPlayers", 5);
			}
			else {
				hostTitle = PlayerPrefs.GetString("hostTitle","Guests server");
				hostMaxPlayers = PlayerPrefs.GetInt("hostPlayers", 4);
			}
			hostPort = PlayerPrefs.GetInt("hostPort", MultiplayerFunctions.SP.defaultServerPort);
		}
		this.hostDataList = new System.Collections.Generic.List<MyHostData>();
		// Every later host-list fetch ends in FullHostListReceived, which starts ReloadHosts.
		MultiplayerFunctions.SP.SetHostListDelegate(new MultiplayerFunctions.VoidDelegate(this.FullHostListReceived));
		if ((is_result)&&(Network.isClient)) {
			// Result-screen clients wait 10 s longer than the server, e.g. 10 becomes 20, before
			// reconnecting through rehost_game.
			next_map_time += 10.0f;
		}
		if ((is_result)||(is_lobby)) {
			next_label = GameObject.Find("text_next_time");
			if (next_label) next_label_comp = (Text)next_label.GetComponent(typeof(Text));
		}
		if (is_lobby) {
			is_rotate_map = true;
			// A fresh list, so players from an earlier lobby are not shown; names arrive again
			// through buffered TellOurName calls.
			playerList = new System.Collections.Generic.List<FPSPlayerNodeFm>();
			chara_skin_ind = GameParams.GetSkinInd();
			label_name_00_comp = (UILabel)GameObject.Find("label_name_00").GetComponent(typeof(UILabel));
			label_name_01_comp = (UILabel)GameObject.Find("label_name_01").GetComponent(typeof(UILabel));
			label_name_02_comp = (UILabel)GameObject.Find("label_name_02").GetComponent(typeof(UILabel));
			label_name_03_comp = (UILabel)GameObject.Find("label_name_03").GetComponent(typeof(UILabel));
			label_name_04_comp = (UILabel)GameObject.Find("label_name_04").GetComponent(typeof(UILabel));
			label_name_05_comp = (UILabel)GameObject.Find("label_name_05").GetComponent(typeof(UILabel));
			label_name_06_comp = (UILabel)GameObject.Find("label_name_06").GetComponent(typeof(UILabel));
			label_name_07_comp = (UILabel)GameObject.Find("label_name_07").GetComponent(typeof(UILabel));
			label_name_00_comp.text = "-";
			label_name_01_comp.text = "-";
			label_name_02_comp.text = "-";
			label_name_03_comp.text = "-";
			label_name_04_comp.text = "-";
			label_name_05_comp.text = "-";
			label_name_06_comp.text = "-";
			label_name_07_comp.text = "-";
			chara00_obj = GameObject.Find("chara00");
			chara01_obj = GameObject.Find("chara01");
			chara02_obj = GameObject.Find("chara02");
			chara03_obj = GameObject.Find("chara03");
			chara04_obj = GameObject.Find("chara04");
			chara05_obj = GameObject.Find("chara05");
			chara06_obj = GameObject.Find("chara06");
			chara07_obj = GameObject.Find("chara07");
			// Every slot starts hidden; refresh_players shows one per listed player.
			chara00_obj.SetActive(false);
			chara01_obj.SetActive(false);
			chara02_obj.SetActive(false);
			chara03_obj.SetActive(false);
			chara04_obj.SetActive(false);
			chara05_obj.SetActive(false);
			chara06_obj.SetActive(false);
			chara07_obj.SetActive(false);

			vote_a_label_comp = (UILabel)vote_a_num_label.GetComponent(typeof(UILabel));
			vote_b_label_comp = (UILabel)vote_b_num_label.GetComponent(typeof(UILabel));
			vote_a_num = 0;
			vote_b_num = 0;
			vote_a_label_comp.text = vote_a_num.ToString();
			vote_b_label_comp.text = vote_b_num.ToString();
			// The vote buttons stay hidden until init_vote runs on the server or through
			// set_vote_info on clients.
			vote_a_btn.SetActive(false);
			vote_b_btn.SetActive(false);
		}
		if (is_result) return;
		init_ugui_values();
		init_default_map_option();
		init_password_setting();
	}

	/// <summary>
	/// In batch mode, outside result mode, each frame copies the command-line server settings, sets
	/// the password flag from whether the password is empty, and calls StartHostingGame.
	/// </summary>
	public virtual void Update(){
		if ((!is_result)&&(FmStatSharp.is_batch_mode)) {
			hostPort = FmStatSharp.server_port;
			hostTitle = FmStatSharp.server_name;
			this.hostPW = FmStatSharp.server_password;
			hostMaxPlayers = FmStatSharp.server_player_max;
			if (this.hostPW == string.Empty) this.hostUsePassword = false;
			else this.hostUsePassword = true;
			is_rotate_map = true;
			is_custom_host = false;
			this.StartHostingGame(hostTitle, hostMaxPlayers, hostPort, this.hostMOTD, this.hostDescription, this.hostPW);
		}

		// Result screen: the label shows the floored time, never below 0, e.g. 3.7 shows "3" and
		// -0.2 shows "0". At zero it rehosts or reconnects and adds 20 s so this happens once per
		// cycle.
		if (is_result) {
			if (FmStatSharp.is_local_game) return;
			if (next_label_comp) next_label_comp.text = Mathf.Max(Mathf.Floor(next_map_time),0).ToString();
			next_map_time -= Time.deltaTime;
			if (next_map_time <= 0) {
				rehost_game();
				next_map_time += 20.0f;
			}
		}
		// Lobby: vote counts are rebuilt from playerList every frame, so next_map follows the
		// latest vote_map RPCs.
		if (is_lobby) {
			//init
			vote_a_num = 0;
			vote_b_num = 0;
			foreach(FPSPlayerNodeFm data in playerList){
				if (data.vote_map == 1) vote_a_num++;
				else if (data.vote_map == 2) vote_b_num++;
			}
			if (vote_b_num > vote_a_num) next_map = 2;
			else next_map = 1;

			// Unlike the result branch, this line has no null check, so lobby scenes need a
			// "text_next_time" object with a Text component.
			next_label_comp.text = Mathf.Max(Mathf.Floor(next_map_time),0).ToString();
			
			// is_next_loading is set by the server's own countdown or by the goto_game RPC; after
			// host_wait_time (4 s by default) rehost_game restarts hosting on the server or
			// reconnects a client to currentHostData.
			if (is_next_loading) {
				if (host_wait_time <= 0) {
					Debug.Log("wait and rehost");
					rehost_game();
					this.is_next_loading = false;
				}
				else {
					host_wait_time -= Time.deltaTime;
				}
			}
			// The countdown runs only with at least two players and is otherwise held at 20 s. At
			// zero only the server acts: it buffers goto_game to the others and restarts hosting,
			// and OnServerInitialized then loads the chosen stage because is_next_loading is true.
			if (playerList.Count > 1) {
				next_map_time -= Time.deltaTime;
				if ((Network.isServer)&&(next_map_time <= 0)){
					this.networkView.RPC("goto_game", RPCMode.OthersBuffered);
					this.is_next_loading = true;
					rehost_game();
					next_map_time += 20f;
				}
			}
			else {
				next_map_time = 20.0f;
			}
		}
		if (this.hide_old_gui) {
			manage_ugui_objs();
		}
	}


	/// <summary>
	/// Wraps from the last index, max_map_index - 1, back to 0; does nothing when rotation is off.
	/// </summary>
	public static void select_next_map(){
		if (is_rotate_map == false) return;
		if (max_map_index - 1 == selected_map_index) selected_map_index = 0;
		else selected_map_index++;
	}
	public virtual void EnableMenu(){
		ReloadSettings();
	}

	/// <summary>
	/// Ends a running StartJoinRandom loop at its next check and cancels any connection still
	/// pending.
	/// </summary>
	public virtual void DisableMenu(){
		AbortRandomConnect();
		if (MultiplayerFunctions.SP.IsConnecting()) MultiplayerFunctions.SP.CancelConnection();
	}
	
	public virtual void ReloadSettings(){
		MultiplayerFunctions.SP.FetchHostList();
	}
	
	public virtual void OpenSubMenu(string newMenu)
	{
		currentSubMenu = newMenu;
	}

	/// <summary>
	/// In the lobby, before a match load, the joining peer announces its name and skins, buffered
	/// to all peers so later joiners get them too. Otherwise it pauses network message handling and
	/// loads the "loading" scene.
	/// </summary>
	public virtual void OnConnectedToServer() {
		//to clear lock state
		GameSettings.Clear();
		LordevanGameMode.SetMultiplayerGameMode(is_custom_host, current_multi_game_mode_index);
		if ((is_lobby)&&(!is_next_loading)&&(host_wait_time > 0)) {
			Debug.Log("Joinning Lobby server");
			this.networkView.RPC("TellOurName", RPCMode.AllBuffered, playerName ,Network.player,
				chara_skin_ind[0],chara_skin_ind[1],chara_skin_ind[2],
				chara_skin_ind[3],chara_skin_ind[4],chara_skin_ind[5]);
		}
		else {
			Network.isMessageQueueRunning = false;
			Application.LoadLevel("loading");
		}
	}

	/// <summary>
	/// Registers with the master server under a comment of "lobby#" plus this peer's NAT class,
	/// e.g. "lobby#Restricted". ReloadHosts reads that second field as testKbn, and StartJoinRandom
	/// filters on it through CanConnectTo. Then the vote starts and the host's own name is
	/// announced buffered.
	/// </summary>
	public virtual void init_server() {
		string title_comment = "lobby#";
		if (MultiplayerFunctions.SP.connectionTestResult == ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted) {
			title_comment += "Restricted";
		}
		else if (MultiplayerFunctions.SP.connectionTestResult == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric) {
			title_comment += "Symmetric";
		}
		else if (MultiplayerFunctions.SP.connectionTestResult == ConnectionTesterStatus.Undetermined) {
			title_comment += "notyet";
		}
		else {
			title_comment += "OK";
		}
		MultiplayerFunctions.SP.RegisterHost(hostTitle, title_comment);
		Debug.Log("Lobby server initialized : "+playerName);
		this.init_vote();

		this.networkView.RPC("TellOurName", RPCMode.AllBuffered, this.playerName, Network.player,
			this.chara_skin_ind[0],this.chara_skin_ind[1],this.chara_skin_ind[2],
			this.chara_skin_ind[3],this.chara_skin_ind[4],this.chara_skin_ind[5]);
	}

	/// <summary>
	/// Resets the lobby to a fresh cycle (no pending load, 4 s wait, empty list, 20 s countdown)
	/// and registers again through init_server.
	/// </summary>
	public virtual void init_lobby_action() {
		is_next_loading = false;
		host_wait_time = HOST_WAIT_DURATION;
		playerList = new System.Collections.Generic.List<FPSPlayerNodeFm>();
		next_map_time = 20.0f;
		init_server();
	}

	/// <summary>
	/// On a first lobby start it only registers and begins voting. When a load is pending, or
	/// outside the lobby, it loads the "loading" scene. A lobby with no voted stage (a_stage null)
	/// resets instead. Otherwise next_map 2 picks b_stage and any other value a_stage, sets the
	/// file to "&lt;fm_file_name&gt;.fhd" and tells clients through goto_game.
	/// </summary>
	public virtual void OnServerInitialized()
	{
		LordevanGameMode.SetMultiplayerGameMode(is_custom_host, current_multi_game_mode_index);
		if ((is_lobby)&&(!is_next_loading)) {
			init_server();
		}
		else {
			if (is_lobby) {
				string filepath = null;
				if (a_stage == null) {
					init_lobby_action();
					return;
				}
				else {
					if (next_map == 2) {
						filepath = b_stage.fm_file_name+".fhd";
						FmStatManager.current_fm_file_path = filepath;
						FmStatSharp.is_edit_mode = false;
						FmStatSharp.is_custom_map = false;
						FmStatSharp.is_custom_multi = false;
						FmStatSharp.stage_background_index = b_stage.background_index;
						selected_map_index = get_map_index_from_name(b_stage.name);
					}
					else {
						filepath = a_stage.fm_file_name+".fhd";
						FmStatManager.current_fm_file_path = filepath;
						FmStatSharp.is_edit_mode = false;
						FmStatSharp.is_custom_map = false;
						FmStatSharp.is_custom_multi = false;
						FmStatSharp.stage_background_index = a_stage.background_index;
						selected_map_index = get_map_index_from_name(a_stage.name);
					}
				}
				this.networkView.RPC("goto_game", RPCMode.OthersBuffered);
			}

			Application.LoadLevel("loading");
		}
	}
	/// <summary>
	/// Linear search of GAME_STAGES by stage name; an unknown name returns 0, so the first stage is
	/// used.
	/// </summary>
	public virtual int get_map_index_from_name(string p_name) {
		for (int i=0; i<GameParams.GAME_STAGES.Length; i++) {
			if (GameParams.GetGameStage(GameParams.GAME_STAGES[i]).name == p_name) {
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Shows the buttons and zeroes the counts on every peer. Only the server draws two random
	/// stages, drawing B again until its index differs from A's. It then sends both names buffered
	/// through set_vote_info so clients that join later see the same pair.
	/// </summary>
	public virtual void init_vote() {
		vote_a_btn.SetActive(true);
		vote_b_btn.SetActive(true);
		vote_a_num = 0;
		vote_b_num = 0;
		vote_a_label_comp.text = vote_a_num.ToString();
		vote_b_label_comp.text = vote_b_num.ToString();
		if (Network.isServer) {
			int a_index = UnityEngine.Random.Range(0,GameParams.GAME_STAGES.Length);
			a_stage = GameParams.GetGameStage(GameParams.GAME_STAGES[a_index]);
			vote_a_btn.SendMessage("set_stage_info",a_stage.name, SendMessageOptions.DontRequireReceiver);
			int b_index;
			while (true) {
				b_index = UnityEngine.Random.Range(0,GameParams.GAME_STAGES.Length);
				if (a_index != b_index ) {
					b_stage = GameParams.GetGameStage(GameParams.GAME_STAGES[b_index]);
					vote_b_btn.SendMessage("set_stage_info",b_stage.name, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
			this.networkView.RPC("set_vote_info", RPCMode.OthersBuffered
				, a_stage.name, b_stage.name);
		}
	}
	/// <summary>
	/// Besides hiding the buttons, it moves the cursor to y -1000, far from the vote positions 70
	/// and -130.
	/// </summary>
	public virtual void hide_vote() {
		vote_a_btn.SetActive(false);
		vote_b_btn.SetActive(false);
		vote_a_num = 0;
		vote_b_num = 0;
		vote_a_label_comp.text = vote_a_num.ToString();
		vote_b_label_comp.text = vote_b_num.ToString();
		Vector3 cursor_pos = vote_cursor_obj.transform.localPosition;
		cursor_pos.y = -1000;
		vote_cursor_obj.transform.localPosition = cursor_pos;
	}

	/// <summary>
	/// On a client, init_vote only resets the buttons and counts because the server branch is
	/// skipped; the names come from the server.
	/// </summary>
	[RPC]
	public virtual void set_vote_info(string a_name,string b_name){
		this.init_vote();
		vote_a_btn.SendMessage("set_stage_info", a_name, SendMessageOptions.DontRequireReceiver);
		vote_b_btn.SendMessage("set_stage_info", b_name, SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Works only while connected. The cursor goes to y 70 (vote_b uses -130), the vote is applied
	/// locally and then sent buffered to the others so late joiners replay it.
	/// </summary>
	public virtual void vote_a(){
		if (Network.peerType != NetworkPeerType.Disconnected) {
			if (!vote_cursor_obj.activeSelf) vote_cursor_obj.SetActive(true);
			Vector3 cursor_pos = vote_cursor_obj.transform.localPosition;
			cursor_pos.y = 70;
			vote_cursor_obj.transform.localPosition = cursor_pos;
			this.vote_map(Network.player, 1);
			this.networkView.RPC("vote_map", RPCMode.OthersBuffered
				,Network.player, 1);
		}
	}
	public virtual void vote_b(){
		if (Network.peerType != NetworkPeerType.Disconnected) {
			if (!vote_cursor_obj.activeSelf) vote_cursor_obj.SetActive(true);
			Vector3 cursor_pos = vote_cursor_obj.transform.localPosition;
			cursor_pos.y = -130;
			vote_cursor_obj.transform.localPosition = cursor_pos;
			this.vote_map(Network.player, 2);
			this.networkView.RPC("vote_map", RPCMode.OthersBuffered
				,Network.player, 2);
		}
	}
	[RPC]
	public virtual void vote_map(NetworkPlayer np, int v_map){
		vote_a_num = 0;
		vote_b_num = 0;
		foreach (FPSPlayerNodeFm data in playerList) {
			if (data.networkPlayer == np) {
				data.vote_map = v_map;
			}
			if (data.vote_map == 1) vote_a_num++;
			else if (data.vote_map == 2) vote_b_num++;
		}
		vote_a_label_comp.text = vote_a_num.ToString();
		vote_b_label_comp.text = vote_b_num.ToString();
	}
	public virtual void refresh_vote() {
		vote_a_num = 0;
		vote_b_num = 0;
		foreach (FPSPlayerNodeFm data in playerList) {
			if (data.vote_map == 1) vote_a_num++;
			else if (data.vote_map == 2) vote_b_num++;
		}
		vote_a_label_comp.text = vote_a_num.ToString();
		vote_b_label_comp.text = vote_b_num.ToString();
	}

	/// <summary>
	/// Lobby server: each new connection resends the current countdown to every other peer so their
	/// timers match the server's.
	/// </summary>
	public virtual void OnPlayerConnected(NetworkPlayer player) {
		if (!is_lobby) return;
		
		Debug.Log("OnPlayerConnected called");
		this.networkView.RPC("rpc_count_down", RPCMode.Others, this.next_map_time);
	}

	[RPC]
	public virtual void rpc_count_down(float p_next_map_time) {
		this.next_map_time = p_next_map_time;
	}
	
	/// <summary>
	/// Lobby server: clears the leaver's buffered RPCs and network objects, drops it from
	/// playerList and tells the others. The break right after Remove matters, because going on with
	/// the foreach over a changed list would throw.
	/// </summary>
	public virtual void OnPlayerDisconnected(NetworkPlayer player) {
		if (!is_lobby) return;
		
		Debug.Log("OnPlayerDisconnected called!!!");
		foreach (FPSPlayerNodeFm data in playerList) {
			if (data.networkPlayer == player) {
				Network.RemoveRPCs(player, 0);
				Network.DestroyPlayerObjects(player);
				playerList.Remove(data);
				this.networkView.RPC("remove_player_name", RPCMode.OthersBuffered, player);
				break;
			}
		}
		refresh_players();
	}
	
	/// <summary>
	/// Lobby: hides the vote. Unless a match load is pending, it clears the player display and
	/// starts a new random join.
	/// </summary>
	public virtual void OnDisconnectedFromServer() {
		if (!is_lobby) return;

		Debug.Log("OnDisconnectedFromServer yobareta");
		hide_vote();
		if (this.is_next_loading == false) {
			playerList = new System.Collections.Generic.List<FPSPlayerNodeFm>();
			clear_player_disp();
			Debug.Log("Random join server from disconnected.");
			StartCoroutine(StartJoinRandom());
		}
	}
	
	/// <summary>
	/// Appends a player on every call without checking whether it is already listed. A sender whose
	/// string form is "-1" is recorded as this peer's own Network.player.
	/// </summary>
	[RPC]
	public virtual void TellOurName(string name, NetworkPlayer fromPlayer, 
		int sk0,int sk1,int sk2,int sk3,int sk4,int sk5) {
		if (!is_lobby) return;

		NetworkPlayer from_p = fromPlayer;
		if ((from_p+"") == "-1") from_p = Network.player;
		FPSPlayerNodeFm newP = new FPSPlayerNodeFm();
		Debug.Log("name received : "+name.ToString());
		newP.playerName = name;
		newP.networkPlayer = from_p;
		newP.sk0 = sk0;
		newP.sk1 = sk1;
		newP.sk2 = sk2;
		newP.sk3 = sk3;
		newP.sk4 = sk4;
		newP.sk5 = sk5;
		playerList.Add(newP);
		refresh_players();
	}
	
	/// <summary>
	/// Destroys the player's score-line object as well; break after Remove for the same reason as
	/// in OnPlayerDisconnected.
	/// </summary>
	[RPC]
	public virtual void remove_player_name(NetworkPlayer np) {
		if (!is_lobby) return;

		foreach (FPSPlayerNodeFm deadPlayer in playerList){
			if (deadPlayer.networkPlayer == np){
				Destroy(deadPlayer.player_score_line_obj);
				playerList.Remove(deadPlayer);
				break;
			}
		}
		refresh_players();
	}
	
	/// <summary>
	/// Fills slots in list order, so only the first eight players are shown. Each shown slot's
	/// CharaMeshManager gets that player's six skin indices, and the vote counts are then
	/// recounted.
	/// </summary>
	public virtual void refresh_players() {
		clear_player_disp();
		int i = 0;
		foreach (FPSPlayerNodeFm data in playerList) {
			if (i == 0) {
				label_name_00_comp.text = data.playerName;
				chara00_obj.SetActive(true);
				((CharaMeshManager)chara00_obj.GetComponent(typeof(CharaMeshManager)))
					.change_skin(data.sk0,data.sk1,data.sk2,data.sk3,data.sk4,data.sk5);
			}
			else if (i == 1) {
				label_name_01_comp.text = data.playerName;
				chara01_obj.SetActive(true);
				((CharaMeshManager)chara01_obj.GetComponent(typeof(CharaMeshManager)))
					.change_skin(data.sk0,data.sk1,data.sk2,data.sk3,data.sk4,data.sk5);
			}
			else if (i == 2) {
				label_name_02_comp.text = data.playerName;
				chara02_obj.SetActive(true);
				((CharaMeshManager)chara02_obj.GetComponent(typeof(CharaMeshManager)))
					.change_skin(data.sk0,data.sk1,data.sk2,data.sk3,data.sk4,data.sk5);
			}
			else if (i == 3) {
				label_name_03_comp.text = data.playerName;
				chara03_obj.SetActive(true);
				((CharaMeshManager)chara03_obj.GetComponent(typeof(CharaMeshManager)))
					.change_skin(data.sk0,data.sk1,data.sk2,data.sk3,data.sk4,data.sk5);
			}
			else if (i == 4) {
				label_name_04_comp.text = data.playerName;
				chara04_obj.SetActive(true);
				((CharaMeshManager)chara04_obj.GetComponent(typeof(CharaMeshManager)))
					.change_skin(data.sk0,data.sk1,data.sk2,data.sk3,data.sk4,data.sk5);
			}
			else if (i == 5) {
				label_name_05_comp.text = data.playerName;
				chara05_obj.SetActive(true);
				((CharaMeshManager)chara05_obj.GetComponent(typeof(CharaMeshManager)))
					.change_skin(data.sk0,data.sk1,data.sk2,data.sk3,data.sk4,data.sk5);
			}
			else if (i == 6) {
				label_name_06_comp.text = data.playerName;
				chara06_obj.SetActive(true);
				((CharaMeshManager)chara06_obj.GetComponent(typeof(CharaMeshManager)))
					.change_skin(data.sk0,data.sk1,data.sk2,data.sk3,data.sk4,data.sk5);
			}
			else if (i == 7) {
				label_name_07_comp.text = data.playerName;
				chara07_obj.SetActive(true);
				((CharaMeshManager)chara07_obj.GetComponent(typeof(CharaMeshManager)))
					.change_skin(data.sk0,data.sk1,data.sk2,data.sk3,data.sk4,data.sk5);
			}
			i++;
		}
		refresh_vote();
	}
	public virtual void clear_player_disp(){
		label_name_00_comp.text = "-";
		label_name_01_comp.text = "-";
		label_name_02_comp.text = "-";
		label_name_03_comp.text = "-";
		label_name_04_comp.text = "-";
		label_name_05_comp.text = "-";
		label_name_06_comp.text = "-";
		label_name_07_comp.text = "-";
		chara00_obj.SetActive(false);
		chara01_obj.SetActive(false);
		chara02_obj.SetActive(false);
		chara03_obj.SetActive(false);
		chara04_obj.SetActive(false);
		chara05_obj.SetActive(false);
		chara06_obj.SetActive(false);
		chara07_obj.SetActive(false);
	}

	/// <summary>
	/// Called on clients by the server: starts the 4 s wait, after which Update reconnects through
	/// rehost_game.
	/// </summary>
	[RPC]
	public virtual void goto_game() {
		this.is_next_loading = true;
		host_wait_time = HOST_WAIT_DURATION;
	}

	/// <summary>
	/// Coroutine: a server unregisters from the master server before disconnecting, then it waits
	/// 0.3 s.
	/// </summary>
	public virtual IEnumerator leaveLobby()
	{
		if (Network.isServer || Network.isClient)
		{
			if (Network.isServer) MultiplayerFunctions.SP.UnregisterHost();
			Network.Disconnect();
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	/// <summary>
	/// In the lobby, the first arrival of a host list raises is_ok_to_start. On a later pass, once
	/// NAT has been tested, it hosts when no servers are listed and otherwise joins at random, and
	/// clears the flag so this happens once. Outside the lobby it only applies my_skin, and it does
	/// nothing on result screens or in batch mode.
	/// </summary>
	public virtual void OnGUI () {
		if (is_lobby) {
			if (is_ok_to_start && MultiplayerFunctions.hasTestedNAT){
				if (hostDataList.Count == 0)
				{
					Debug.Log("Start host server");
					StartHostingGame(hostSettingTitle, 8, hostPort, "MOTD", "DESC", string.Empty);
				}
				else
				{
					Debug.Log("Random join server");
					StartCoroutine(StartJoinRandom());
				}
				is_ok_to_start = false;
			}
			if ((pre_is_host_received == false)&&(hasParsedHostListOnce)) {
				Debug.Log("Now host list received : "+hostDataList.Count.ToString());
				is_ok_to_start = true;
			}
			pre_is_host_received = hasParsedHostListOnce;
		}
		else {
			if (is_result) return;
			if ((!is_result)&&(FmStatSharp.is_batch_mode)) return;
			if (this.my_skin) GUI.skin = my_skin;
		}
	}

	/// <summary>
	/// Panel priority: a pending connection shows the connecting panel, then an error message shows
	/// the error or password panel, otherwise both close.
	/// </summary>
	public virtual void manage_ugui_objs(){
		
		if (MultiplayerFunctions.SP.IsConnecting())
		{
			manage_connecting(true);
		}
		else if (failConnectMesage != string.Empty)
		{
			manage_fail_connect(true);
		}
		else {
			ugui_connecting_panel.SetActive(false);
			ugui_error_panel.SetActive(false);
		}

		int counter = 0;
		foreach(MyHostData host_data in this.hostDataList) {
			// A ping_time of -2 means no result yet: pings not created, fewer pings than hosts, or
			// the ping not finished; otherwise the ping time is copied, including -1.
			if (ping_init && (counter < ServerPing.Length) && ServerPing[counter].isDone) {
				if (ServerPing[counter].time == -1) {
					host_data.ping_time = -1;
				}
				else {
					host_data.ping_time = ServerPing[counter].time;
				}
			}
			else {
				host_data.ping_time = -2;
			}
			counter++;
		}
	}
	
	public virtual void manage_connecting(bool p_is_ugui)
	{
		// Elapsed time rounded to one decimal, e.g. 3.46 gives 34.6, rounded to 35, then 3.5.
		float friendtimer = Mathf.Round(MultiplayerFunctions.SP.TimeSinceLastConnect()*10)/10;
		
		//browser info
		if (p_is_ugui) {
			ugui_connecting_panel.SetActive(true);
			connecting_mes_text.text = "Waiting: "+friendtimer;
		}
	}

	public virtual void button_connecting_cancel()
	{
		MultiplayerFunctions.SP.CancelConnection();
		ugui_connecting_panel.SetActive(false);
	}

	/// <summary>
	/// An InvalidPassword error opens only the password panel; any other error opens only the error
	/// panel.
	/// </summary>
	public virtual void manage_fail_connect(bool p_is_ugui)
	{
		if (p_is_ugui) {
			if (lastConnectError == NetworkConnectionError.InvalidPassword) {
				ugui_password_panel.SetActive(true);
				ugui_connecting_panel.SetActive(false);
				ugui_error_panel.SetActive(false);
			}
			else {
				ugui_password_panel.SetActive(false);
				ugui_connecting_panel.SetActive(false);
				ugui_error_panel.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Retries the last address tried (its first IP) and port with the typed password; a new
	/// failure comes back through OnFinalFailedToConnect.
	/// </summary>
	public virtual void button_submit_password()
	{
		joinIP = MultiplayerFunctions.SP.LastIP()[0];
		joinPort = MultiplayerFunctions.SP.LastPort();
		joinPW = join_password_input.text;
		MultiplayerFunctions.SP.DirectConnect(joinIP,joinPort, joinPW, true, new MultiplayerFunctions.VoidDelegate(this.OnFinalFailedToConnect));
		ugui_password_panel.SetActive(false);
	}
	
	public virtual void button_failed_cancel()
	{
		failConnectMesage = string.Empty;
		ugui_error_panel.SetActive(false);
	}
	
	// Initiate the Pings
	public virtual void InitializePings()
	{	
		// With an empty list nothing changes, so ServerPing and ping_init keep their earlier
		// values. Each host is pinged at the last address in its IP array.
		if (hostDataList.Count > 0)
		{
			ServerPing = new Ping[hostDataList.Count];
			int counter = 0;
			foreach(MyHostData host_data in this.hostDataList) {
				ServerPing[counter] = new Ping( host_data.IP[host_data.IP.Length-1] );
				counter++;
			}
			ping_init = true;
		}
	}

	/// <summary>
	/// Only one run at a time. It waits frame by frame until the list is parsed, loading is ready,
	/// the list is received and NAT is tested, or until it is aborted. Hosts are then tried in
	/// sorted order, skipping those that are NAT-incompatible (unless local), password-protected or
	/// full. Each attempt waits 2 s and stops once this peer is a client. If it is still
	/// disconnected, the lobby hosts its own server.
	/// </summary>
	public virtual IEnumerator StartJoinRandom()
	{
		if (joiningRandomGame)
			yield break;
		joiningRandomGame = true;
		while (joiningRandomGame && (!hasParsedHostListOnce || !MultiplayerFunctions.SP.ReadyLoading() || !MultiplayerFunctions.SP.HasReceivedHostList() || !MultiplayerFunctions.hasTestedNAT))
		{
			yield return 0;
		}

		if (joiningRandomGame)
		{
			// 1-based count of hosts tried or skipped, shown by RandConnectNr, e.g. "3/10".
			randConnectNr = 1;
			foreach(MyHostData host_data in this.hostDataList){
				Debug.Log("Connection test result!!!!!! : "+host_data.testKbn);
				if (!is_local_ip(host_data.IP) && !CanConnectTo(MultiplayerFunctions.SP.connectionTestResult, host_data.testKbn))
				{
					randConnectNr++;
					continue;
				}
				if (host_data.passwordProtected)
				{	
					randConnectNr++;
					continue;
				}
				// A host is full when its connected count equals its limit, e.g. 8 of 8.
				if (host_data.connectedPlayers == host_data.maxPlayers)
				{
					randConnectNr++;
					continue;
				}
				
				// Try to connect
				MultiplayerFunctions.SP.HostDataConnect(host_data.realHostData, string.Empty, true, new MultiplayerFunctions.VoidDelegate(this.OnFinalFailedToConnect));
				MultiplayerMenu2.currentHostData = host_data.realHostData;
				// Joining a host whose status is "ingame" marks a load as pending, so
				// OnConnectedToServer goes straight to the loading scene instead of announcing
				// itself in the lobby.
				if (host_data.gameStat == "ingame") this.is_next_loading = true;
				yield return new WaitForSeconds(2);

				// Found new match?
				if (Network.isClient || !joiningRandomGame)
					break;
				
				randConnectNr++;
			}
		}
		
		if (Network.peerType == NetworkPeerType.Disconnected)
		{
			Debug.Log("Couldnt join any server");
			if (is_lobby) this.StartHostingGame(hostSettingTitle, 8, MultiplayerMenu2.hostPort, "MOTD", "DESC", string.Empty);//error finding host
		}
		
		joiningRandomGame = false;
	}

	// Cancel the join Random
	public virtual void AbortRandomConnect()
	{
		joiningRandomGame = false;
	}
	
	public virtual bool IsDoingRandomConnect()
	{
		return joiningRandomGame;
	}

	public virtual string RandConnectNr()
	{
		return (randConnectNr+"/"+hostDataList.Count);
	}
	
	public virtual void OnFinalFailedToConnect()
	{
		lastConnectError = MultiplayerFunctions.SP.LastConnectionError();
		failConnectMesage += "Attempting to connect to ["+MultiplayerFunctions.SP.LastIP()[0]+":"+MultiplayerFunctions.SP.LastPort()+"]: "+lastConnectError+"\n";
		Debug.Log("OnFinalFailedToConnect="+failConnectMesage);

		//value init
		if (is_lobby){
			if (this.try_once == false) {
				Debug.Log("fail and rehost_game");
				rehost_game();
				this.try_once = true;
			}
			else {
				Debug.Log("fail and init valiables");
				this.init_lobby_action();
				this.try_once = false;
			}
		}
	}


	/// <summary>
	/// A server restarts hosting with its stored settings. Any other peer reconnects to
	/// currentHostData, on a result screen or not; the two branches differ only in the log line.
	/// </summary>
	public virtual void rehost_game() {
		if (Network.isServer) {
			StartHostingGame(hostTitle, hostMaxPlayers, hostPort, hostMOTD, hostDescription, hostPW);
		}
		else if (is_result) {
			Debug.Log ("reconnect server");
			MultiplayerFunctions.SP.HostDataConnect(currentHostData, string.Empty, true, new MultiplayerFunctions.VoidDelegate(this.OnFinalFailedToConnect));
		}
		else {
			MultiplayerFunctions.SP.HostDataConnect(currentHostData, string.Empty, true, new MultiplayerFunctions.VoidDelegate(this.OnFinalFailedToConnect));
		}
	}

	public virtual void CheckHostVars()
	{
		// Dedicated servers allow 2 to 9 players and others 1 to 8, e.g. 12 becomes 9 or 8.
		if (FmStatSharp.is_dedicated) hostMaxPlayers = Mathf.Clamp(hostMaxPlayers, 2, 9);
		else hostMaxPlayers = Mathf.Clamp(hostMaxPlayers, 1, 8);
	}

	/// <summary>
	/// The parameters hide the fields of the same names, so the stored hostPort and
	/// hostSettingTitle do not change. An existing server is disconnected first. An empty title
	/// becomes "NoTitle", players are clamped to 0–64 and the port to 10000–65535 (e.g. 80 gives
	/// 10000), and the password is saved to PlayerPrefs.
	/// </summary>
	public virtual void StartHostingGame(string hostSettingTitle, int hostPlayers, int hostPort, string motd, string description, string password)
	{
		if (Network.isServer) {
			Network.Disconnect();
		}
		if (hostSettingTitle == string.Empty)
			hostSettingTitle = "NoTitle";

		// We will not allow a port number out of the range 10000 - 65535
		hostPlayers = Mathf.Clamp(hostPlayers, 0, 64);
		hostPort = Mathf.Clamp(hostPort, 10000, 65535);
		
		// Setting up the GameSettings so our levels created in the editor can be
		// used in Lordevan FPS when starting a server.
		GameSettings.Clear();
		GameSettings.motd = motd;
		GameSettings.description = description;
		GameSettings.serverTitle = hostSettingTitle;
		GameSettings.port = hostPort;
		GameSettings.IP = "localhost";
		GameSettings.players = hostPlayers;
		GameSettings.password = password;
		PlayerPrefs.SetString("hostPassword", password);

		// Start the sever. - this will send a Player to do the act
		hostPlayers--;
		MultiplayerFunctions.SP.StartServer(password, hostPort, hostPlayers, true);
	}
	
	public virtual void FullHostListReceived()
	{		
		StartCoroutine(ReloadHosts());
	}
	
	/// <summary>
	/// Only one run at a time. hostLenght takes the length of the array just read, so the loop ends
	/// after its first pass: it waits 0.5 s once and uses the second read. The old entries, list
	/// and selection are cleared before the rebuild.
	/// </summary>
	public virtual IEnumerator ReloadHosts()
	{
		if (parsingHostList)
			yield break;
		
		parsingHostList = true;
		HostData[] newData = MultiplayerFunctions.SP.GetHostData();
		int hostLenght = -1;
		while(hostLenght != newData.Length)
		{	
			yield return new WaitForSeconds(0.5f);
			newData = MultiplayerFunctions.SP.GetHostData();
			hostLenght = newData.Length;
		}
		
		clear_all_entries();
		this.hostDataList.Clear();
		currentHostData = null;
		
		// Loop through and add hostData objects to our own HostData list..
		foreach( HostData data in newData)
		{
			MyHostData cHost = new MyHostData();
			
			cHost.realHostData = data;
			cHost.connectedPlayers = data.connectedPlayers;
			cHost.IP = data.ip;
			cHost.port = data.port;
			cHost.maxPlayers = data.playerLimit;
			cHost.comment =  data.comment;
			cHost.passwordProtected = data.passwordProtected;
			cHost.title = data.gameName;
			cHost.useNAT = data.useNat;
			
			// A comment such as "ingame#Restricted#0#3#2#1" gives status "ingame", NAT class
			// "Restricted", not dedicated, map 3, version 2 and mode 1; missing or non-numeric
			// fields keep their defaults.
			string[] comments = data.comment.Split(new char[] {'#'} );
			int parsed_value;
			cHost.gameStat = comments[0];
			if (comments.Length > 1) cHost.testKbn = comments[1];
			if ((comments.Length > 2)&&(comments[2] == "1")) cHost.isDedicated = true;
			if ((comments.Length > 3)&&(int.TryParse(comments[3], out parsed_value))) cHost.map_index = parsed_value;
			if ((comments.Length > 4)&&(int.TryParse(comments[4], out parsed_value))) cHost.multi_version = parsed_value;
			if ((comments.Length > 5)&&(int.TryParse(comments[5], out parsed_value))) cHost.game_mode = parsed_value;
			this.hostDataList.Add(cHost);
			// Yields one frame after every third host so a long list is parsed over several
			// frames.
			if ((this.hostDataList.Count % 3) == 0) {
				yield return 0;
			}
		}
		sort_hosts();
		// Pings are created only for the browser, after sorting, so ServerPing follows the order
		// of hostDataList.
		if (!is_lobby) this.InitializePings();
		set_all_entries();

		parsingHostList = false;
		hasParsedHostListOnce = true;
	}
	
	// List specific compare delegates (Used when sorting)
	public virtual void sort_hosts()
	{
		this.hostDataList.Sort(CompareListByConnected);
	}
	
	//	dedicated hostが多い順
	public virtual int CompareListByDedicated(MyHostData host_a, MyHostData host_b)
	{
		return host_b.isDedicated.CompareTo(host_a.isDedicated);
	}
	//  dedicated hostが多い順でそのあとplayerが多い順
	public virtual int CompareListByConnected(MyHostData host_a, MyHostData host_b)
	{
		if (host_b.isDedicated.CompareTo(host_a.isDedicated) != 0) {
			return host_b.isDedicated.CompareTo(host_a.isDedicated);
		}
		else {
			return host_b.connectedPlayers.CompareTo(host_a.connectedPlayers);
		}
	}
	
	/// <summary>
	/// Refuses three pairings of this peer's NAT class with the host's: port-restricted with
	/// "Symmetric", symmetric with "Restricted", and symmetric with "Symmetric". Any other pair is
	/// allowed, including "OK", "notyet" or an empty class.
	/// </summary>
	public virtual bool CanConnectTo(ConnectionTesterStatus type1, string type2)
	{
		if (type1 == ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted 
		    && type2 == "Symmetric")
			return false;
		else if (type1 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric 
		         && type2 == "Restricted")
			return false;
		else if (type1 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric 
		         && type2 == "Symmetric")
			return false;
		return true;
	}
	public virtual bool is_local_ip(string[] check_ip) {
		if ((check_ip[0].StartsWith("192.168."))
		    || (System.Text.RegularExpressions.Regex.IsMatch(check_ip[0], "^172\\.(1[6-9]|2[0-9]|3[01])\\."))
		    || (check_ip[0].Substring(0, 3) == "10.")) {
			return true;
		}
		else if (check_ip.Length > 1) {
			if ((check_ip[1].StartsWith("192.168."))
			    || (System.Text.RegularExpressions.Regex.IsMatch(check_ip[1], "^172\\.(1[6-9]|2[0-9]|3[01])\\."))
			    || (check_ip[1].Substring(0, 3) == "10.")) {
				return true;
			}
			else {
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets the browser form defaults: title by role, port "20000", max players "4", the online
	/// filter on and map rotation on.
	/// </summary>
	public virtual void init_ugui_values(){
		init_online_server_filter();
		if (FmStatSharp.is_dedicated) {
			title_input.text = "Dedicated Server";
			max_players_max ++;
		}
		else {
			title_input.text = "Guest Server";
		}
		host_port_input.text = "20000";
		max_players_text.text = "4";
		init_map_rotation();
	}
	public virtual void button_refresh_all() {
		MultiplayerFunctions.SP.FetchHostList();
	}
	/// <summary>
	/// Needs a selected server whose multi_version is 2, the value get_server_comment publishes;
	/// otherwise it shows an error dialog.
	/// </summary>
	public virtual void button_join_server() {
		if (currentHostData == null) {
			show_dialog_error("No server selected.");
		}
		else {
			if (current_my_host_data.multi_version != 2) {
				show_dialog_error("The server version is incompatible.");
			}
			else {
				MultiplayerFunctions.SP.HostDataConnect(currentHostData, string.Empty, true, new MultiplayerFunctions.VoidDelegate(this.OnFinalFailedToConnect));
			}
		}
	}
	/// <summary>
	/// Refuses custom hosting while the custom map label still reads "--". A port that does not
	/// parse, e.g. "abc", leaves 0, which the clamp turns into 10000.
	/// </summary>
	public virtual void button_start_server() {
		if ((is_custom_host)&&(custom_map_text.text == "--")) {
			show_dialog_error("No custom map selected.");
		}
		else {
			hostTitle = title_input.text;
			hostMaxPlayers = int.Parse(max_players_text.text);
			int.TryParse(host_port_input.text, out hostPort);
			hostMOTD = string.Empty;
			hostDescription = string.Empty;
			hostPW = password_input.text;
			is_from_browser = true;
			hostPort = Mathf.Clamp(hostPort, 10000, 65535);
			StartHostingGame(hostTitle, hostMaxPlayers, hostPort, hostMOTD, hostDescription, hostPW);
		}
	}
	
	public virtual void set_adv_map_entry(MyHostData p_host_data) {
		GameObject added_entry = set_entry(contents_map, entry_map_prefab);
		entry_multiplay_server comp = (entry_multiplay_server)added_entry.GetComponent(typeof(entry_multiplay_server));
		comp.set_info(p_host_data);
	}

	/// <summary>
	/// SetParent with worldPositionStays false keeps the prefab's local layout under the container
	/// rather than its world position.
	/// </summary>
	public virtual GameObject set_entry(GameObject p_contents, GameObject p_entry_prefab) {
		GameObject added_entry = (GameObject)Instantiate(
			p_entry_prefab,
			p_contents.transform.position,
			Quaternion.identity);
		added_entry.transform.SetParent(p_contents.transform,false);
		return added_entry;
	}

	/// <summary>
	/// Shows at most 50 entries, with the local-only filter applied. A placeholder appears when
	/// none pass, and the total counts shown entries, not the whole list.
	/// </summary>
	public virtual void set_all_entries() {
		int count = 0;
		foreach (MyHostData host_data in this.hostDataList) {
			if ((!is_show_global) && (!is_local_ip(host_data.IP))) continue;
			set_adv_map_entry(host_data);
			count ++;
			if (count >= 50) {
				break;
			}
		}
		
		if (count == 0) {
			set_entry(contents_map, entry_no_servers_prefab);
		}
		
		total_servers_text.text = count.ToString()+" total servers";
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the old children still exist while the new
	/// entries are added.
	/// </summary>
	public virtual void clear_all_entries() {
		foreach (Transform child in contents_map.transform) {
			Destroy (child.gameObject);
		}
	}
	public virtual void init_online_server_filter(){
		if (toggle_online_server_filter_text) toggle_online_server_filter_text.text = "ON";
	}
	/// <summary>
	/// The label text holds the state; any text other than "ON" or "OFF" leaves both the label and
	/// the filter unchanged.
	/// </summary>
	public virtual void toggle_online_server_filter(){
		if (toggle_online_server_filter_text.text == "ON") {
			toggle_online_server_filter_text.text = "OFF";
			is_show_global = false;
		}
		else if (toggle_online_server_filter_text.text == "OFF") {
			toggle_online_server_filter_text.text = "ON";
			is_show_global = true;
		}
	}

	/// <summary>
	/// Called by a browser entry to select it: keeps the parsed entry for the version check and the
	/// raw HostData for connecting.
	/// </summary>
	public virtual void set_cur_server_data(entry_multiplay_server p_comp) {
		this.current_my_host_data = p_comp.host_data;
		currentHostData = p_comp.host_data.realHostData;
	}

	public virtual void init_password_setting(){
		toggle_password_text.text = "OFF";
		password_input.text = string.Empty;
		input_password_obj.SetActive(false);
	}
	/// <summary>
	/// Every toggle clears the typed password, so switching it off leaves button_start_server an
	/// empty password.
	/// </summary>
	public virtual void toggle_use_password(){
		if (toggle_password_text.text == "ON") {
			toggle_password_text.text = "OFF";
			input_password_obj.SetActive(false);
		}
		else if (toggle_password_text.text == "OFF") {
			toggle_password_text.text = "ON";
			input_password_obj.SetActive(true);
		}
		password_input.text = string.Empty;
	}

	public virtual void init_map_rotation(){
		toggle_map_rotation_text.text = "ON";
		is_rotate_map = true;
	}
	public virtual void toggle_map_rotation(){
		if (toggle_map_rotation_text.text == "ON") {
			toggle_map_rotation_text.text = "OFF";
			is_rotate_map = false;
		}
		else if (toggle_map_rotation_text.text == "OFF") {
			toggle_map_rotation_text.text = "ON";
			is_rotate_map = true;
		}
	}

	/// <summary>
	/// max_players_up and max_players_down keep the shown count between 1 and max_players_max.
	/// </summary>
	public virtual void max_players_up() {
		int p_num = int.Parse(max_players_text.text);
		if (p_num < max_players_max) {
			p_num ++;
			max_players_text.text = p_num.ToString();
		}
	}

	public virtual void max_players_down() {
		int p_num = int.Parse(max_players_text.text);
		if (p_num > 1) {
			p_num --;
			max_players_text.text = p_num.ToString();
		}
	}
	
	/// <summary>
	/// Steps forward through multi_game_modes and wraps from the last mode to 0; game_mode_pre does
	/// the reverse.
	/// </summary>
	public virtual void game_mode_next() {
		int p_num = int.Parse(max_players_text.text);
		if (current_multi_game_mode_index < LordevanGameMode.multi_game_modes.Length-1) {
			current_multi_game_mode_index ++;
		}
		else {
			current_multi_game_mode_index = 0;
		}
		refresh_multi_game_mode(current_multi_game_mode_index);
	}
	
	public virtual void game_mode_pre() {
		int p_num = int.Parse(max_players_text.text);
		if (current_multi_game_mode_index > 0) {
			current_multi_game_mode_index --;
		}
		else {
			current_multi_game_mode_index = LordevanGameMode.multi_game_modes.Length-1;
		}
		refresh_multi_game_mode(current_multi_game_mode_index);
	}
	
	public virtual void refresh_multi_game_mode(int p_mode) {
		this.game_mode_text.text = LordevanGameMode.get_multi_gmode_text(p_mode);
	}
	
	public virtual void select_default_map(bool p_enabled) {
		if (p_enabled) is_custom_host = false;
	}
	
	public virtual void select_custom_map(bool p_enabled) {
		if (p_enabled) is_custom_host = true;
	}
	
	public virtual void init_default_map_option() {
		current_stage_index = 0;
		update_base_map_name(current_stage_index);
	}
	
	/// <summary>
	/// The index points into CLLASIC_STAGES, and selected_map_index takes the same value.
	/// </summary>
	public virtual void update_base_map_name(int p_map_index) {
		GameStage stage = GameParams.GetGameStage(GameParams.CLLASIC_STAGES[p_map_index]);
		this.map_name_text.text = stage.show_name;
		if (stage != null) selected_map_index = p_map_index;
	}
	
	/// <summary>
	/// Wraps at both ends, e.g. with 6 classic stages index 5 goes to 0, and 0 goes back to 5.
	/// </summary>
	public virtual void default_map_next() {
		current_stage_index ++;
		if (current_stage_index >= GameParams.CLLASIC_STAGES.Length) current_stage_index = 0;
		update_base_map_name(current_stage_index);
	}
	
	public virtual void default_map_previous() {
		current_stage_index --;
		if (current_stage_index < 0) current_stage_index = GameParams.CLLASIC_STAGES.Length-1;
		update_base_map_name(current_stage_index);
	}

	public virtual void button_custom_map_select(){
		custom_map_select_panel.SetActive(true);
	}
	/// <summary>
	/// Reads the file name chosen in the map_edit component on the same GameObject; an empty name
	/// keeps the earlier choice and only closes the panel.
	/// </summary>
	public virtual void exec_custom_map_select(){
		map_edit map_edit_comp = (map_edit)this.gameObject.GetComponent(typeof(map_edit));
		if (map_edit_comp.current_file_name != string.Empty) {
			this.custom_map_text.text = map_edit_comp.current_file_name;
			FmStatManager.current_fm_file_path = map_edit_comp.current_file_name;
			FmStatSharp.custom_map_name = map_edit_comp.current_file_name;
		}
		custom_map_select_panel.SetActive(false);
	}
	
	public virtual void cancel_custom_map_select(){
		custom_map_select_panel.SetActive(false);
	}
	
	/// <summary>
	/// The dialog must be active before SendMessage so its set_mes receiver can run.
	/// </summary>
	public virtual void show_dialog_error(string p_str){
		dialog_error_obj.SetActive(true);
		dialog_error_obj.SendMessage("set_mes", p_str);
	}
	
	public virtual void hide_dialog_error(){
		dialog_error_obj.SetActive(false);
	}
	
	/// <summary>
	/// Builds the comment fields that ReloadHosts reads: status, NAT class, dedicated flag, map
	/// index (-1 for a custom map), version 2 and game mode, e.g. "ingame#OK#1#3#2#1". Here an
	/// Undetermined NAT result is reported as "OK", where init_server reports "notyet".
	/// </summary>
	public static string get_server_comment() {
		string return_str = "ingame#";
		if (FmStatSharp.is_dedicated) {
			return_str += "OK";//always OK for the dedicated server
			return_str += "#1";
		}
		else {
			if (MultiplayerFunctions.SP.connectionTestResult == ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted) {
				return_str += "Restricted";
			}
			else if (MultiplayerFunctions.SP.connectionTestResult == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric) {
				return_str += "Symmetric";
			}
			else {
				return_str += "OK";
			}
			return_str += "#0";
		}
		if (!FmStatSharp.is_custom_multi) return_str += "#"+selected_map_index;
		else return_str += "#-1";
		return_str += "#"+2;
		return_str += "#"+FmStatSharp.current_game_stage.game_mode;
		return return_str;
	}
}
