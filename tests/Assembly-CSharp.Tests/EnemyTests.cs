using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : EngineTest
{
	// A level with the damage numbers' service, so hits can show.
	static lordevan_mine_controller level()
	{
		FmStatSharp.is_edit_mode = true;
		lordevan_mine_controller mc = LevelScene.make("fight.fm");
		FmStatSharp.is_edit_mode = false;
		TargetService ts = new GameObject("TargetService").AddComponent<TargetService>();
		ts.main_camera = ts.hud_camera = new GameObject("cam", typeof(Camera)).GetComponent<Camera>();
		ts.damage_ind_parent = new GameObject("damage_parent");
		ts.prefab_damage_ind = EngineHost.Prefab("damage_ind");
		ts.prefab_damage_ind.AddComponent<damage_ind>().damage_text = new GameObject("text").AddComponent<UnityEngine.UI.Text>();
		ts.prefab_damage_ind.GetComponent<damage_ind>().damage_text.transform.parent = ts.prefab_damage_ind.transform;
		lordevan_mine_controller.player_obj.transform.position = new Vector3(16, 3, 16);
		EngineHost.Frame();
		lordevan_mine_controller.ready_time = 0;
		return mc;
	}

	static lordevan_chara_controller zombie(Vector3 pos, System.Action<lordevan_chara_controller> setup = null)
	{
		GameObject z = new GameObject("zombie", typeof(Animator), typeof(Seeker), typeof(Target), typeof(CapsuleCollider), typeof(Rigidbody), typeof(AudioSource), typeof(NetworkView));
		z.tag = "enemy";
		z.transform.position = pos;
		z.SetActive(false);
		lordevan_chara_controller c = z.AddComponent<lordevan_chara_controller>();
		c.blood_prefab = c.exp_prefab = EngineHost.Prefab("effect");
		c.prefab_ammo = EngineHost.Prefab("ammo");
		c.prefab_health = EngineHost.Prefab("health");
		setup?.Invoke(c);
		z.SetActive(true);
		return c;
	}

	[Fact]
	public void a_zombie_finds_its_way_to_the_player_and_takes_hits_until_it_dies_for_points()
	{
		level();
		lordevan_chara_controller z = zombie(new Vector3(4, 3, 6));
		EngineHost.Frames(3);
		Assert.False(z.path.error);
		Assert.Equal(lordevan_mine_controller.player_obj.transform.position, z.path.vectorPath.Last());
		Assert.Contains(z.gameObject, lordevan_chara_controller.exist_zombie_objs);
		z.Damage(new float[] { 1, 4, 4.5f, 6 });
		Assert.Equal(1f, z.hp);
		Assert.Equal(1f / 3, z.GetComponent<Target>().target_health, 3);
		Assert.Equal("2", ((damage_ind)TargetService.Instance.damage_ind_parent.GetComponentInChildren(typeof(damage_ind))).damage_text.text);
		z.Damage(new BulletMes(Network.player, 108, 5, z.transform.position + new Vector3(0, 0.5f, 0)));
		Assert.Equal("dead_player", z.gameObject.tag);
		Assert.Equal(1, lordevan_mine_controller.team_destroy_points);
		Assert.Equal(1, lordevan_mine_controller.playerList[0].zombie_kills);
		Assert.Equal(1, lordevan_mine_controller.weapon_kills_dic[108]);
		EngineHost.Frames(520, 0.02f);
		Assert.False(z);
	}

	[Fact]
	public void a_walled_in_zombie_breaks_the_blocks_in_its_way_and_strikes_a_player_in_reach()
	{
		level();
		MyField.fill(2, 3, 4, 9, 8, 11, 3);
		MyField.fill(5, 3, 7, 6, 6, 8, 0);
		System.Func<int> air = () => Enumerable.Range(2, 7).Sum(x => Enumerable.Range(3, 5).Sum(y => Enumerable.Range(4, 7).Count(zz => MyField.getBlock(x, y, zz) == 0)));
		int before = air();
		lordevan_chara_controller z = zombie(new Vector3(4.5f, 2, 6.5f));
		EngineHost.Frames(1000, 0.02f);
		Assert.True(air() > before);
		message_probe player = lordevan_mine_controller.player_obj.AddComponent<message_probe>();
		lordevan_mine_controller.player_obj.transform.position = z.transform.position + new Vector3(1, 0, 0);
		EngineHost.Frames(300, 0.02f);
		Assert.Contains("Damage 1", player.got);
	}

	[Fact]
	public void a_zombie_gives_up_after_ninety_seconds_and_a_tnt_zombie_explodes()
	{
		level();
		lordevan_chara_controller z = zombie(new Vector3(4, 3, 6));
		EngineHost.Frames(89, 1f);
		Assert.Equal("enemy", z.gameObject.tag);
		EngineHost.Frames(2, 1f);
		Assert.Equal("dead_player", z.gameObject.tag);

		MyField.setBlock(21, 3, 21, 4);
		GameObject barrel_near = new GameObject("near", typeof(SphereCollider));
		barrel_near.transform.position = new Vector3(21, 3, 20);
		lordevan_chara_controller tnt = zombie(new Vector3(20, 3, 20), c => c.is_tnt = true);
		EngineHost.Frame();
		tnt.Damage(new float[] { 10, 20, 3.5f, 20 });
		EngineHost.Frames(3, 0.02f);
		Assert.False(tnt);
		Assert.Equal(0, MyField.getBlock(21, 3, 21));
	}

	static sentry_gun sentry(Vector3 pos)
	{
		GameObject go = new GameObject("sentry", typeof(NetworkView), typeof(AudioSource));
		go.transform.position = pos;
		go.SetActive(false);
		sentry_gun s = go.AddComponent<sentry_gun>();
		s.head_obj = new GameObject("head");
		s.head_obj.transform.parent = go.transform;
		s.mflash_obj = new GameObject("mflash");
		s.exp_prefab = EngineHost.Prefab("explosion");
		s.ProjectilePrefab = EngineHost.Prefab("bullet");
		s.ProjectilePrefab.AddComponent<vp_Bullet>();
		s.hp = 3;
		go.SetActive(true);
		return s;
	}

	[Fact]
	public void a_sentry_fires_at_the_nearest_zombie_in_range_until_its_rounds_run_out()
	{
		level();
		MyField.setBlock(11, 4, 11, 4);
		sentry_gun gun = sentry(new Vector3(10.5f, 3, 10.5f));
		zombie(new Vector3(10.5f, 3, 30.5f));
		EngineHost.Frames(40, 0.1f);
		Assert.True(gun.stock_ammo < 50);
		vp_Bullet shot = EngineHost.objects.Where(o => o.name == "bullet(Clone)").Select(o => o.GetComponent<vp_Bullet>()).First();
		Assert.Equal(110, shot.weapon_id);
		Assert.Equal(Network.player, shot.owner);
		gun.Damage(5);
		Assert.Equal(2f, gun.hp);
		EngineHost.Frames(200, 0.1f);
		Assert.Equal(0, gun.stock_ammo);
		EngineHost.Frames(60, 0.1f);
		Assert.False(gun);
		Assert.Equal(0, MyField.getBlock(11, 4, 11));
		Assert.True(FPSPlayerNodeFm.check_sentry_count(Network.player));
		Assert.False(FPSPlayerNodeFm.check_sentry_count(Network.player));
	}

	[Fact]
	public void a_barrel_explodes_at_twenty_hp_hurting_what_is_near_and_breaking_blocks()
	{
		level();
		for (int x = 9; x <= 12; x++) MyField.setBlock(x, 4, 11, 4);
		GameObject barrel = new GameObject("barrel", typeof(NetworkView));
		barrel.transform.position = new Vector3(10.5f, 3.5f, 10.5f);
		barrel.SetActive(false);
		hf_explosive exp = barrel.AddComponent<hf_explosive>();
		exp.exp_prefab = EngineHost.Prefab("explosion");
		barrel.SetActive(true);
		lordevan_chara_controller z = zombie(new Vector3(12, 3, 12));
		EngineHost.Frame();
		exp.Damage(new float[] { 15, 0, 0, 0 });
		Assert.True(barrel);
		exp.Damage(new float[] { 5, 0, 0, 0 });
		EngineHost.Frame();
		Assert.False(barrel);
		Assert.Equal("dead_player", z.gameObject.tag);
		Assert.Equal(0, MyField.getBlock(11, 4, 11));
		Assert.Equal(4, MyField.getBlock(9, 4, 11));
	}

	[Fact]
	public void satellites_turn_red_when_hit_and_the_last_one_lost_ends_the_round()
	{
		GameObject sat = new GameObject("satellite", typeof(Renderer), typeof(NetworkView));
		sat.tag = "satellite";
		sat.transform.position = new Vector3(20, 3, 20);
		sat.SetActive(false);
		satellite s = sat.AddComponent<satellite>();
		s.exp_prefab = EngineHost.Prefab("explosion");
		s.hp = 1;
		sat.SetActive(true);
		level();
		EngineHost.Frame();
		s.Damage(3);
		EngineHost.Frames(3, 0.02f);
		Assert.True(sat.renderer.material.color.g < 0.5f);
		s.Damage(3);
		EngineHost.Frame();
		Assert.False(sat);
		Assert.Equal(new[] { "menu_result" }, EngineHost.levels);
	}

	[Fact]
	public void items_boost_fill_the_racing_button_and_vanish_and_boxes_drop_them()
	{
		lordevan_mine_controller mc = level();
		message_probe player = lordevan_mine_controller.player_obj.AddComponent<message_probe>();
		foreach (int type in new[] { 1, 2 })
		{
			GameObject item = EngineHost.Prefab("item" + type);
			item.AddComponent<NetworkView>();
			item.AddComponent<hf_item>().item_type = type;
			if (type == 2) mc.i_prefabItemShield = item; else mc.i_prefabItemSpeed = item;
		}
		GameObject button = new GameObject("racing_button");
		button.SetActive(false);
		hf_racing_item_button racing = button.AddComponent<hf_racing_item_button>();
		racing.item_sprite_obj = new GameObject("sprite", typeof(UISprite));
		button.SetActive(true);
		EngineHost.Frame();
		Assert.False(button.activeSelf);

		GameObject random_item = new GameObject("random", typeof(SphereCollider));
		random_item.GetComponent<SphereCollider>().isTrigger = true;
		random_item.AddComponent<hf_item>().item_type = 3;
		lordevan_mine_controller.player_obj.AddComponent<Rigidbody>();
		lordevan_mine_controller.player_obj.AddComponent<CapsuleCollider>();
		lordevan_mine_controller.player_obj.transform.position = random_item.transform.position = new Vector3(16, 1.5f, 16);
		EngineHost.Frame();
		Assert.False(random_item);
		Assert.True(button.activeSelf);
		racing.current_racing_item = 1;
		EngineHost.PressKey(KeyCode.L);
		EngineHost.Frame();
		Assert.Equal(10, LordevanDataManager.data_total_gems);
		Assert.False(button.activeSelf);

		GameObject box = new GameObject("box", typeof(NetworkView));
		box.transform.position = new Vector3(5, 1, 5);
		hf_item_box b = box.AddComponent<hf_item_box>();
		EngineHost.Frame();
		b.Damage(new float[] { 20 });
		EngineHost.Frame();
		Assert.False(box);
		GameObject dropped = EngineHost.objects.Single(o => o.live && o.name.StartsWith("item"));
		EngineHost.Frames(11, 1f);
		Assert.False(dropped);
	}

	[Fact]
	public void what_stands_in_a_cure_zone_is_cured_each_physics_step_and_the_graph_can_be_rescanned()
	{
		GameObject zone = new GameObject("zone", typeof(hf_cure_zone), typeof(SphereCollider));
		zone.GetComponent<SphereCollider>().isTrigger = true;
		zone.GetComponent<SphereCollider>().radius = 3;
		GameObject body = new GameObject("body", typeof(Rigidbody), typeof(CapsuleCollider), typeof(cure_probe));
		body.transform.position = new Vector3(1, 0, 1);
		EngineHost.Frames(5, 0.02f);
		Assert.Equal(5, body.GetComponent<cure_probe>().cures);
		body.transform.position = new Vector3(9, 0, 9);
		EngineHost.Frames(5, 0.02f);
		Assert.Equal(5, body.GetComponent<cure_probe>().cures);

		GameObject graph = new GameObject("A*", typeof(AstarPath), typeof(test_button));
		EngineHost.Frame();
		graph.GetComponent<AstarPath>().Scan();
		Assert.Equal(1, graph.GetComponent<AstarPath>().scans);
	}
}

public class cure_probe : MonoBehaviour
{
	public int cures;
	public void OnCureZone() { cures++; }
}
