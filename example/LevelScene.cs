using System;
using UnityEngine;

// The in-game scene as its objects stand: the player (tagged "Player", with the kit's controller and
// camera, its collider and its receiver), the GameController with the terrain parameters, the HUD
// objects, the damage numbers' service and the mine controller with its zombie prefabs, and the
// zombie spawn points.
public static class LevelScene
{
	public static lordevan_mine_controller make(string map, int fld_size = 1, int chunk_h = 2, int chunk_v = 2, Action<generate_terrain_params> setup = null)
	{
		GameObject player = new GameObject("Player", typeof(vp_FPSController), typeof(CapsuleCollider), typeof(NetworkView), typeof(lordevan_player_status));
		player.tag = "Player";
		player.GetComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
		new GameObject("FPSCamera", typeof(Camera), typeof(vp_FPSCamera)).transform.parent = player.transform;
		GameObject go = new GameObject("GameController");
		go.SetActive(false);
		go.AddComponent<NetworkView>();
		generate_terrain_params p = go.AddComponent<generate_terrain_params>();
		p.fld_size = fld_size;
		p.chunk_h_size = chunk_h;
		p.chunk_v_size = chunk_v;
		setup?.Invoke(p);
		lordevan_mine_controller mc = go.AddComponent<lordevan_mine_controller>();
		GameObject health = new GameObject("player_health");
		health.SetActive(false);
		hf_player_health h = health.AddComponent<hf_player_health>();
		h.player_name = new GameObject("name", typeof(UILabel));
		h.health_gauge = new GameObject("gauge", typeof(UISprite));
		health.SetActive(true);
		mc.player_health_obj = health;
		mc.respawn_label = new GameObject("respawn_label", typeof(UILabel));
		mc.respawn_label.SetActive(false);
		mc.team_ticket_label_comp = new GameObject("tickets").AddComponent<UILabel>();
		mc.score_root_obj = new GameObject("score_root");
		mc.score_root_obj.SetActive(false);
		GameObject chat = new GameObject("kill_log");
		chat.SetActive(false);
		lordevan_chat_win win = chat.AddComponent<lordevan_chat_win>();
		UITextList list = new GameObject("text_list").AddComponent<UITextList>();
		list.textLabel = new GameObject("text_label").AddComponent<UILabel>();
		win.text_list_obj = list.gameObject;
		chat.SetActive(true);
		mc.kill_log_win_obj = chat;
		TargetService ts = new GameObject("TargetService").AddComponent<TargetService>();
		ts.main_camera = ts.hud_camera = new GameObject("cam", typeof(Camera)).GetComponent<Camera>();
		ts.damage_ind_parent = new GameObject("damage_parent");
		ts.prefab_damage_ind = EngineHost.Prefab("damage_ind");
		ts.prefab_damage_ind.AddComponent<damage_ind>().damage_text = new GameObject("text").AddComponent<UnityEngine.UI.Text>();
		ts.prefab_damage_ind.GetComponent<damage_ind>().damage_text.transform.parent = ts.prefab_damage_ind.transform;
		mc.i_prefabZombies = new[] { zombie("zombie", 1), zombie("strong_zombie", 2) };
		foreach (Vector3 pos in new[] { new Vector3(4, 3, 4), new Vector3(27, 3, 27) })
		{
			GameObject spawn = new GameObject("enemy_spawn");
			spawn.tag = "enemy_spawn";
			spawn.transform.position = pos;
		}
		MyField.is_gene_terrain = true;
		MyField.CHUNKSZ = 16;
		FmStatManager.current_fm_file_path = map;
		go.SetActive(true);
		return mc;
	}

	// A zombie kind as the scene's prefab holds it: a plain one, or a strong one with that many times the hp.
	static GameObject zombie(string name, float strong)
	{
		GameObject z = EngineHost.Prefab(name);
		z.tag = "enemy";
		foreach (System.Type t in new[] { typeof(Animator), typeof(Seeker), typeof(Target), typeof(CapsuleCollider), typeof(Rigidbody), typeof(AudioSource), typeof(NetworkView) }) z.AddComponent(t);
		lordevan_chara_controller c = z.AddComponent<lordevan_chara_controller>();
		c.blood_prefab = c.exp_prefab = c.prefab_ammo = c.prefab_health = EngineHost.Prefab("effect");
		c.is_strong = strong > 1;
		c.strong_amount = strong;
		return z;
	}
}
