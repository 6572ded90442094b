/*
 * Runs zombies, gunners, bosses, sentries, barrels, satellites, items and cure zones in a level
 * from LevelScene.make. It checks pathing, damage and kill scoring, block breaking, wave spawning,
 * RPC log lines and the round ending. level() builds the map with edit mode on, then switches it
 * off, places the player at (16, 3, 16), runs one frame and zeroes ready_time. zombie() fills the
 * prefab fields and runs setup on an inactive object, then activates it. Tests pass
 * EngineHost.Frames a per-frame time as their second argument, for example 0.02 with 520 frames
 * for roughly ten seconds, or 1 for the ninety-second give-up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : EngineTest
{
	static lordevan_mine_controller level()
	{
		// Edit mode is on only while the level is made and is off again before any frame runs.
		FmStatSharp.is_edit_mode = true;
		lordevan_mine_controller mc = LevelScene.make("fight.fm");
		FmStatSharp.is_edit_mode = false;
		lordevan_mine_controller.player_obj.transform.position = new Vector3(16, 3, 16);
		EngineHost.Frame();
		// ready_time is zeroed after the first frame. The wave test sets it back to 0.1 to watch
		// the first wave arrive.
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
		// setup runs after the prefab fields are set and before activation, so flags such as
		// is_tnt or is_boss are already in place when the object becomes active.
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
		// The path is expected to end exactly at the player's position.
		Assert.Equal(lordevan_mine_controller.player_obj.transform.position, z.path.vectorPath.Last());
		Assert.Contains(z.gameObject, lordevan_chara_controller.exist_zombie_objs);
		z.Damage(new float[] { 1, 4, 4.5f, 6 });
		// After the hit, hp is 1 and target health is 1/3, so the zombie started at 3. The damage
		// indicator shows 2, the hp lost.
		Assert.Equal(1f, z.hp);
		Assert.Equal(1f / 3, z.GetComponent<Target>().target_health, 3);
		Assert.Equal("2", ((damage_ind)TargetService.Instance.damage_ind_parent.GetComponentInChildren(typeof(damage_ind))).damage_text.text);
		z.Damage(new BulletMes(Network.player, 108, 5, z.transform.position + new Vector3(0, 0.5f, 0)));
		Assert.Equal("dead_player", z.gameObject.tag);
		Assert.Equal(1, lordevan_mine_controller.team_destroy_points);
		Assert.Equal(1, lordevan_mine_controller.playerList[0].zombie_kills);
		Assert.Equal(1, lordevan_mine_controller.weapon_kills_dic[108]);
		lordevan_chara_controller shot_by_a_client = zombie(new Vector3(8, 3, 8));
		EngineHost.Frame();
		shot_by_a_client.rpc_death_owner(Network.player, 1, 108);
		// A death reported by a client through rpc_death_owner adds to the same totals, so both go
		// from 1 to 2.
		Assert.Equal((2, 2), (lordevan_mine_controller.team_destroy_points, lordevan_mine_controller.weapon_kills_dic[108]));
		// 520 frames of 0.02 (about 10.4 seconds) pass before the first dead zombie is expected to
		// be destroyed.
		EngineHost.Frames(520, 0.02f);
		Assert.False(z);
	}

	[Fact]
	public void a_walled_in_zombie_breaks_the_blocks_in_its_way_and_strikes_a_player_in_reach()
	{
		level();
		// A solid box of block 3 with a small air pocket cut out of it. The air count covers x 2
		// to 8, y 3 to 7 and z 4 to 10, since Range takes a start and a count.
		MyField.fill(2, 3, 4, 9, 8, 11, 3);
		MyField.fill(5, 3, 7, 6, 6, 8, 0);
		System.Func<int> air = () => Enumerable.Range(2, 7).Sum(x => Enumerable.Range(3, 5).Sum(y => Enumerable.Range(4, 7).Count(zz => MyField.getBlock(x, y, zz) == 0)));
		int before = air();
		lordevan_chara_controller z = zombie(new Vector3(4.5f, 2, 6.5f));
		EngineHost.Frames(1000, 0.02f);
		// After 1000 frames of 0.02 (20 seconds), the zombie has broken at least one block.
		Assert.True(air() > before);
		message_probe player = lordevan_mine_controller.player_obj.AddComponent<message_probe>();
		lordevan_mine_controller.player_obj.transform.position = z.transform.position + new Vector3(1, 0, 0);
		EngineHost.Frames(300, 0.02f);
		// message_probe is expected to have recorded a "Damage 1" message within 6 seconds of the
		// player standing one unit away.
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
		// After 89 one-second frames the zombie is still an enemy, and after 91 it is dead.
		Assert.Equal("dead_player", z.gameObject.tag);

		MyField.setBlock(21, 3, 21, 4);
		GameObject barrel_near = new GameObject("near", typeof(SphereCollider));
		barrel_near.transform.position = new Vector3(21, 3, 20);
		lordevan_chara_controller tnt = zombie(new Vector3(20, 3, 20), c => c.is_tnt = true);
		EngineHost.Frame();
		// The TNT zombie is expected to be gone within 3 frames of the hit and to clear the block
		// at (21, 3, 21) next to it.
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
		s.mflash_obj = new GameObject("mflash", typeof(vp_MuzzleFlash));
		s.exp_prefab = EngineHost.Prefab("explosion");
		s.ProjectilePrefab = EngineHost.Prefab("bullet");
		s.ProjectilePrefab.AddComponent<vp_Bullet>();
		// The sentry starts at hp 3, which the Damage(5) check below steps down to 2.
		s.hp = 3;
		go.SetActive(true);
		return s;
	}

	[Fact]
	public void a_sentry_kills_the_nearest_zombie_in_range_and_fires_until_its_rounds_run_out()
	{
		level();
		MyField.setBlock(11, 4, 11, 4);
		sentry_gun gun = sentry(new Vector3(10.5f, 3, 10.5f));
		lordevan_chara_controller z = zombie(new Vector3(10.5f, 3, 30.5f));
		// The zombie is 20 units away along z, and 6 frames of 0.1 are enough for the sentry to
		// kill it and credit weapon 110.
		EngineHost.Frames(6, 0.1f);
		Assert.Equal("dead_player", z.gameObject.tag);
		Assert.Equal(1, lordevan_mine_controller.weapon_kills_dic[110]);
		Assert.DoesNotContain(EngineHost.log, l => l.Contains("no receiver"));
		// A zombie with 1000 hp keeps the gun firing until stock_ammo runs out.
		zombie(new Vector3(10.5f, 3, 30.5f), c => c.hp = 1000);
		gun.Damage(5);
		Assert.Equal(2f, gun.hp);
		EngineHost.Frames(200, 0.1f);
		Assert.Equal(0, gun.stock_ammo);
		EngineHost.Frames(60, 0.1f);
		Assert.False(gun);
		// Once destroyed, the gun also clears the block at (11, 4, 11) beside it.
		Assert.Equal(0, MyField.getBlock(11, 4, 11));
		// The first check_sentry_count call passes and the second one fails.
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
		// 15 damage leaves the barrel standing, and another 5 reaches the 20 in the test name.
		exp.Damage(new float[] { 15, 0, 0, 0 });
		Assert.True(barrel);
		exp.Damage(new float[] { 5, 0, 0, 0 });
		EngineHost.Frame();
		Assert.False(barrel);
		Assert.Equal("dead_player", z.gameObject.tag);
		Assert.Equal(0, MyField.getBlock(11, 4, 11));
		// The block at x 11 is cleared, but the one at x 9 stays, so the blast reaches only part
		// of the row.
		Assert.Equal(4, MyField.getBlock(9, 4, 11));
	}

	[Fact]
	public void satellites_turn_red_when_hit_and_the_last_one_lost_ends_the_round()
	{
		// This satellite is built before level(), unlike the other objects in these tests.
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
		// After the first hit the satellite survives and its material turns red, with green below
		// 0.5.
		Assert.True(sat.renderer.material.color.g < 0.5f);
		s.Damage(3);
		EngineHost.Frame();
		Assert.False(sat);
		// Losing the only satellite ends the round and loads menu_result.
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
			// Type 2 becomes the shield prefab and type 1 the speed prefab.
			if (type == 2) mc.i_prefabItemShield = item; else mc.i_prefabItemSpeed = item;
		}
		GameObject button = new GameObject("racing_button");
		button.SetActive(false);
		hf_racing_item_button racing = button.AddComponent<hf_racing_item_button>();
		racing.item_sprite_obj = new GameObject("sprite", typeof(UISprite));
		button.SetActive(true);
		EngineHost.Frame();
		// With no item held, the racing button hides itself on the first frame.
		Assert.False(button.activeSelf);

		GameObject random_item = new GameObject("random", typeof(SphereCollider));
		random_item.GetComponent<SphereCollider>().isTrigger = true;
		random_item.AddComponent<hf_item>().item_type = 3;
		// The player gets a Rigidbody because trigger contacts need a Rigidbody on at least one of
		// the two colliders.
		lordevan_mine_controller.player_obj.AddComponent<Rigidbody>();
		lordevan_mine_controller.player_obj.transform.position = random_item.transform.position = new Vector3(16, 1.5f, 16);
		EngineHost.Frame();
		Assert.False(random_item);
		Assert.True(button.activeSelf);
		racing.current_racing_item = 1;
		EngineHost.PressKey(KeyCode.L);
		EngineHost.Frame();
		// Using the held item with L is expected to leave 10 gems and hide the button again.
		Assert.Equal(10, LordevanDataManager.data_total_gems);
		Assert.False(button.activeSelf);

		GameObject box = new GameObject("box", typeof(NetworkView));
		box.transform.position = new Vector3(5, 1, 5);
		hf_item_box b = box.AddComponent<hf_item_box>();
		EngineHost.Frame();
		b.Damage(new float[] { 20 });
		EngineHost.Frame();
		Assert.False(box);
		// Breaking the box leaves exactly one live object whose name starts with "item". It is
		// gone after 11 one-second frames.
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
		// One cure per physics step inside the radius-3 trigger gives 5 cures for 5 steps.
		Assert.Equal(5, body.GetComponent<cure_probe>().cures);
		// At (9, 0, 9), about 12.7 units from the zone, the count stays at 5.
		body.transform.position = new Vector3(9, 0, 9);
		EngineHost.Frames(5, 0.02f);
		Assert.Equal(5, body.GetComponent<cure_probe>().cures);

		GameObject graph = new GameObject("A*", typeof(AstarPath), typeof(test_button));
		EngineHost.Frame();
		graph.GetComponent<AstarPath>().Scan();
		// The scans counter reads 1 after one Scan call.
		Assert.Equal(1, graph.GetComponent<AstarPath>().scans);
	}

	static lordevan_chara_controller[] live_zombies()
	{
		return EngineHost.objects.Where(o => o.live && o.tag == "enemy").Select(o => o.GetComponent<lordevan_chara_controller>()).ToArray();
	}

	[Fact]
	public void after_the_ready_time_a_wave_of_the_stage_preset_stands_at_the_spawn_points_and_clearing_it_brings_the_next()
	{
		FmStatSharp.zombie_preset = 1;
		level();
		lordevan_mine_controller.ready_time = 0.1f;
		EngineHost.Frames(10);
		lordevan_chara_controller[] wave = live_zombies();
		Assert.Equal(5, wave.Length);
		// Each zombie must stand over spawn point (4, 4) or (27, 27) in x and z. The height is
		// ignored.
		Assert.All(wave, z => Assert.Contains(new Vector3(z.transform.position.x, 0, z.transform.position.z), new[] { new Vector3(4, 0, 4), new Vector3(27, 0, 27) }));
		Assert.Contains(wave, z => z.is_strong);
		Assert.Contains(wave, z => !z.is_strong);
		foreach (lordevan_chara_controller z in wave) z.Damage(new float[] { 100 });
		EngineHost.Frames(3);
		// Killing all five brings the next wave of five within 3 frames.
		Assert.Equal(5, live_zombies().Length);
		Assert.DoesNotContain(EngineHost.log, l => l.Contains("no receiver"));
	}

	[Fact]
	public void the_server_sends_each_zombie_of_a_wave_with_its_view_id_and_a_client_makes_only_those()
	{
		lordevan_mine_controller mc = level();
		Network.peerType = NetworkPeerType.Server;
		mc.all_zombies_cleared();
		lordevan_chara_controller[] wave = live_zombies();
		// The server sends one rpc_zombie per zombie: three lines for a three-zombie wave, each
		// with its own view id.
		Assert.Equal(3, EngineHost.log.Count(l => l == "RPC rpc_zombie Others"));
		Assert.Equal(3, wave.Select(z => z.networkView.viewID).Distinct().Count());
		Network.peerType = NetworkPeerType.Client;
		mc.all_zombies_cleared();
		mc.rpc_zombie(1, new Vector3(4, 3, 4), wave[0].networkView.viewID);
		// The client's own all_zombies_cleared adds nothing: 3 + 1 = 4 comes only from the
		// rpc_zombie call.
		Assert.Equal(4, live_zombies().Length);
		Assert.Equal(wave[0].networkView.viewID, live_zombies().Last().networkView.viewID);
	}

	[Fact]
	public void a_boss_keeps_its_place_within_the_map()
	{
		level();
		lordevan_chara_controller boss = zombie(new Vector3(20, 3, 22), c => c.is_boss = true);
		EngineHost.Frames(2);
		// Only x and z are compared, so the check allows the boss to move up or down.
		Assert.Equal(new Vector2(20, 22), new Vector2(boss.transform.position.x, boss.transform.position.z));
	}

	// A gunner at (16, 3, 6) facing the player at (16, 3, 16), with shot prefabs of the kinds given.
	static lordevan_chara_controller gunner(params System.Type[] shot)
	{
		lordevan_prefab_manager pm = new GameObject("prefab_manager").AddComponent<lordevan_prefab_manager>();
		// One shot prefab, a trigger sphere, plus the component types given. Calling gunner() with
		// no types throws on shot[0].
		pm.enemy_bullets = new[] { EngineHost.Prefab("shot") };
		pm.enemy_bullets[0].AddComponent<SphereCollider>().isTrigger = true;
		foreach (System.Type t in shot) pm.enemy_bullets[0].AddComponent(t);
		return zombie(new Vector3(16, 3, 6), c =>
		{
			c.is_gunner = true;
			c.is_rocket_mode = shot[0] == typeof(RocketJs);
			c.rib_obj = new GameObject("rib");
			c.shoot_point = new GameObject("shoot_point").transform;
			c.shoot_point.parent = c.transform;
			c.shoot_point.localPosition = new Vector3(0, 1.2f, 0.6f);
			c.gameObject.layer = 16;
		});
	}

	[Fact]
	public void a_gunner_shoots_the_player_in_a_clear_line_and_not_through_a_wall_and_its_bullets_die_out()
	{
		level();
		lordevan_player_status player = lordevan_mine_controller.player_obj.GetComponent<lordevan_player_status>();
		// A wall of block 11 at x 14 to 18 and y 3 to 6 stands between the gunner at z 6 and the
		// player at z 16.
		for (int x = 14; x <= 18; x++) for (int y = 3; y <= 6; y++) lordevan_mine_controller.chunk_set_block(3, x, y, 11, true);
		gunner(typeof(lordevan_bullet_controller));
		EngineHost.Frames(120);
		Assert.Equal(100f, player.health);
		for (int x = 14; x <= 18; x++) for (int y = 3; y <= 6; y++) lordevan_mine_controller.chunk_set_block(0, x, y, 11, true);
		EngineHost.Frames(120);
		Assert.True(player.health < 100f);
		// The player list keeps health as a fraction of 100.
		Assert.Equal(player.health / 100f, lordevan_mine_controller.playerList[0].health);
		lordevan_mine_controller.player_obj.layer = 18;
		EngineHost.Frames(10);
		Assert.Empty(EngineHost.exceptions);
		lordevan_mine_controller.player_obj.layer = 0;
		// With the player 24 or more units away, no live shot copy is left after 300 frames.
		lordevan_mine_controller.player_obj.transform.position = new Vector3(40, 3, 40);
		EngineHost.Frames(300);
		Assert.DoesNotContain(EngineHost.objects, o => o.live && o.name == "shot(Clone)");
	}

	[Fact]
	public void a_gunners_rocket_explodes_at_the_player_shaking_and_hurting_and_another_peers_copy_only_flies()
	{
		level();
		message_probe player = lordevan_mine_controller.player_obj.AddComponent<message_probe>();
		lordevan_chara_controller z = gunner(typeof(RocketJs));
		// Block (16, 4, 17) sits just behind the player, and the test expects the rocket's blast
		// to clear it.
		lordevan_mine_controller.chunk_set_block(3, 16, 4, 17, true);
		EngineHost.Frames(60);
		Assert.True(lordevan_mine_controller.player_camera_comp.shake > 0);
		Assert.Contains(player.got, g => g.StartsWith("Damage "));
		Assert.Equal(0, MyField.getBlock(16, 4, 17));

		player.got.Clear();
		// is_gunner is turned off so that the only rocket is the one from rpc_shoot_rocket, which
		// the test treats as another peer's copy.
		z.is_gunner = false;
		z.rpc_shoot_rocket(0, new Vector3(16, 4, 8), Quaternion.identity, 40);
		GameObject copy = EngineHost.objects.Last(o => o.name == "shot(Clone)");
		EngineHost.Frames(3);
		// Fired at z 8, the copy has moved past z 9 within 3 frames.
		Assert.True(copy.transform.position.z > 9);
		EngineHost.Frames(30);
		Assert.Empty(player.got);
	}

	[Fact]
	public void a_fire_at_a_satellite_is_aimed_at_it_and_hits()
	{
		GameObject sat = new GameObject("satellite", typeof(Renderer), typeof(NetworkView), typeof(SphereCollider));
		sat.tag = "satellite";
		// The satellite stands between the fire zombie at z 4 and the player at z 16.
		sat.transform.position = new Vector3(16, 3, 10);
		sat.GetComponent<SphereCollider>().radius = 0.75f;
		satellite s = sat.AddComponent<satellite>();
		level();
		zombie(new Vector3(16, 3, 4), c =>
		{
			c.is_fire = true;
			c.prefab_fire = EngineHost.Prefab("fire");
			c.prefab_fire.AddComponent<enemy_fire>();
		});
		EngineHost.Frames(300);
		Assert.Equal(44f, s.hp);
	}

	[Fact]
	public void satellites_with_bodies_destroyed_side_by_side_each_explode_once()
	{
		satellite[] sats = new[] { 20, 22 }.Select(x =>
		{
			GameObject sat = new GameObject("satellite", typeof(Renderer), typeof(NetworkView), typeof(Rigidbody), typeof(SphereCollider));
			sat.tag = "satellite";
			sat.transform.position = new Vector3(x, 3, 20);
			satellite s = sat.AddComponent<satellite>();
			s.exp_prefab = EngineHost.Prefab("explosion");
			// Both satellites start at hp 0 and sit 2 units apart. Hitting one is expected to
			// destroy both, log "Satellite Destroyed" exactly twice and load menu_result once.
			s.hp = 0;
			return s;
		}).ToArray();
		level();
		sats[0].Damage(3);
		EngineHost.Frame();
		Assert.False(sats[0]);
		Assert.False(sats[1]);
		Assert.Equal(2, EngineHost.log.Count(l => l == "Satellite Destroyed"));
		Assert.Equal(new[] { "menu_result" }, EngineHost.levels);
	}

	[Fact]
	public void a_client_that_receives_a_barrels_explosion_shows_it_and_damages_nothing_again()
	{
		level();
		MyField.setBlock(11, 4, 11, 4);
		GameObject barrel = new GameObject("barrel", typeof(NetworkView));
		barrel.transform.position = new Vector3(10.5f, 3.5f, 10.5f);
		hf_explosive exp = barrel.AddComponent<hf_explosive>();
		exp.exp_prefab = EngineHost.Prefab("explosion");
		lordevan_chara_controller z = zombie(new Vector3(12, 3, 12));
		EngineHost.Frame();
		Network.peerType = NetworkPeerType.Client;
		// On a client, exp_effect shows a single explosion but scores no points, leaves the zombie
		// alive and keeps the block.
		exp.exp_effect(Network.player);
		Assert.Single(EngineHost.objects, o => o.name == "explosion(Clone)");
		Assert.Equal(0, lordevan_mine_controller.team_destroy_points);
		Assert.Equal("enemy", z.gameObject.tag);
		Assert.Equal(4, MyField.getBlock(11, 4, 11));
	}
}

/// <summary>
/// Counts the OnCureZone messages sent to its object, which the cure-zone test expects once per
/// physics step inside the zone.
/// </summary>
public class cure_probe : MonoBehaviour
{
	public int cures;
	public void OnCureZone() { cures++; }
}
