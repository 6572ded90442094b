/*
 * Builds a level with LevelScene.make, then changes the player's health, position, speed and
 * weapon, either by sending messages to the player object or by letting other components act on it
 * over fixed-length frames. Each result is read through the health gauge's fill amount, the mine
 * controller's static player component and player list, and the active weapon objects. From the
 * 5-damage step in the first test, one point of damage lowers the gauge by 0.01.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The player in a level: hits, death and respawn, cures, the speed item and the weapon in hand.
public class PlayerTests : EngineTest
{
	static GameObject player { get { return lordevan_mine_controller.player_obj; } }

	/// <summary>
	/// The fill amount of the health gauge sprite stands for the player's health as a fraction of
	/// full.
	/// </summary>
	static float gauge(lordevan_mine_controller mc)
	{
		return mc.player_health_obj.GetComponent<hf_player_health>().health_gauge.GetComponent<UISprite>().fillAmount;
	}

	[Fact]
	public void zombie_hits_lower_the_gauge_until_the_player_dies_once_and_comes_back_at_a_spawn_point()
	{
		FmStatSharp.is_edit_mode = true;
		lordevan_mine_controller mc = LevelScene.make("fight.fm");
		// Edit mode is on only while the scene is made and is switched off before the first frame,
		// so the fight is played as an ordinary game.
		FmStatSharp.is_edit_mode = false;
		player.transform.position = new Vector3(16, 3, 16);
		EngineHost.Frame();
		GameObject z = new GameObject("zombie", typeof(Animator), typeof(Seeker), typeof(Target), typeof(CapsuleCollider), typeof(Rigidbody), typeof(AudioSource), typeof(NetworkView));
		z.tag = "enemy";
		z.transform.position = new Vector3(17, 3, 16);
		// The zombie is inactive while its controller is added and configured, so the controller
		// starts with its prefabs and its damage of 40 already set.
		z.SetActive(false);
		lordevan_chara_controller c = z.AddComponent<lordevan_chara_controller>();
		c.blood_prefab = c.exp_prefab = c.prefab_ammo = c.prefab_health = EngineHost.Prefab("effect");
		c.attack_damage = 40;
		z.SetActive(true);
		EngineHost.Frames(350, 0.02f);
		// After 7 seconds two hits of 40 have landed, leaving 0.2, and the player is still alive.
		// The next 3 seconds bring the killing hit.
		Assert.Equal(0.2f, gauge(mc), 3);
		Assert.False(lordevan_mine_controller.player_cont_comp.is_dead);
		EngineHost.Frames(150, 0.02f);
		Assert.True(lordevan_mine_controller.player_cont_comp.is_dead);
		Assert.True(mc.respawn_label.activeSelf);
		Object.Destroy(z);
		EngineHost.Frames(2, 1f);
		// Damage sent while the player is dead must not count a second death.
		player.SendMessage("Damage", 50f);
		Assert.Equal(1, lordevan_mine_controller.playerList[0].deaths);
		Assert.Equal("RESPAWN\n8", mc.respawn_label_comp.text);
		// Nine more seconds end the respawn wait. The player stands one unit above one of the
		// spawn points with a full gauge, and 5 more damage leaves 0.95.
		EngineHost.Frames(9, 1f);
		Assert.False(lordevan_mine_controller.player_cont_comp.is_dead);
		Assert.Contains(lordevan_mine_controller.player_spawn_objs, s => s.transform.position + new Vector3(0, 1, 0) == player.transform.position);
		Assert.Equal(1f, gauge(mc));
		player.SendMessage("Damage", 5f);
		Assert.Equal(0.95f, gauge(mc), 3);
	}

	[Fact]
	public void in_edit_mode_a_player_who_dies_is_back_at_the_start_at_once()
	{
		FmStatSharp.is_edit_mode = true;
		lordevan_mine_controller mc = LevelScene.make("edit.fm");
		EngineHost.Frame();
		player.transform.position = new Vector3(20, 5, 20);
		// 150 damage is more than a full gauge. In edit mode the player is put back at the start
		// position at once, with full health, no respawn label and no death counted.
		player.SendMessage("Damage", 150f);
		Assert.Equal(mc.init_start_pos, player.transform.position);
		Assert.False(lordevan_mine_controller.player_cont_comp.is_dead);
		Assert.False(mc.respawn_label.activeSelf);
		Assert.Equal(1f, gauge(mc));
		Assert.Equal(0, lordevan_mine_controller.playerList[0].deaths);
	}

	[Fact]
	public void a_health_pickup_and_a_cure_zone_heal_up_to_full()
	{
		lordevan_mine_controller mc = LevelScene.make("cure.fm");
		LevelTests.game_ui();
		Collider body = player.GetComponent<CapsuleCollider>();
		// A Rigidbody on the player lets Unity report trigger contacts between the player's
		// capsule and the cure zone.
		player.AddComponent<Rigidbody>();
		EngineHost.Frame();
		player.SendMessage("Damage", 30f);
		// 30 damage leaves 0.7, and the health pickup brings it to 0.8.
		LevelTests.pickup(p => p.is_health = true).OnTriggerEnter(body);
		Assert.Equal(0.8f, gauge(mc), 3);
		GameObject zone = new GameObject("cure_zone", typeof(hf_cure_zone), typeof(SphereCollider));
		zone.GetComponent<SphereCollider>().isTrigger = true;
		zone.transform.position = player.transform.position;
		EngineHost.Frames(50, 0.02f);
		// The zone heals by about 0.1 in one second, and two more seconds fill the gauge, which
		// stops at 1.
		Assert.Equal(0.9f, gauge(mc), 2);
		EngineHost.Frames(100, 0.02f);
		Assert.Equal(1f, gauge(mc));
	}

	[Fact]
	public void the_speed_item_makes_the_player_faster_for_a_while()
	{
		LevelScene.make("speed.fm");
		EngineHost.Frame();
		float normal = lordevan_mine_controller.player_cont_comp.MotorAcceleration;
		GameObject item = new GameObject("speed_item");
		item.AddComponent<hf_item>().item_type = 1;
		// A collider that is not the player's leaves the acceleration unchanged.
		item.GetComponent<hf_item>().OnTriggerEnter(new GameObject("zombie", typeof(CapsuleCollider)).GetComponent<CapsuleCollider>());
		Assert.Equal(normal, lordevan_mine_controller.player_cont_comp.MotorAcceleration);
		item = new GameObject("speed_item");
		item.AddComponent<hf_item>().item_type = 1;
		item.GetComponent<hf_item>().OnTriggerEnter(player.GetComponent<CapsuleCollider>());
		Assert.Equal(normal * 2, lordevan_mine_controller.player_cont_comp.MotorAcceleration);
		EngineHost.Frames(5, 1f);
		// A second boost at 5 seconds keeps the speed doubled at 14 seconds, and it is back to
		// normal by 16.
		player.SendMessage("boost_speed");
		Assert.Equal(normal * 2, lordevan_mine_controller.player_cont_comp.MotorAcceleration);
		EngineHost.Frames(9, 1f);
		Assert.Equal(normal * 2, lordevan_mine_controller.player_cont_comp.MotorAcceleration);
		EngineHost.Frames(2, 1f);
		Assert.Equal(normal, lordevan_mine_controller.player_cont_comp.MotorAcceleration);
	}

	[Fact]
	public void the_level_starts_with_the_first_slot_in_hand_and_the_wheel_changes_it()
	{
		// Buying the machine gun before the scene is made gives the player a second weapon slot to
		// scroll to.
		ZDatabase.instance.WriteEnc("weapon_machine_gun_buy", 1);
		new GameObject("cinput", typeof(lordevan_cinput));
		LevelScene.make("hand.fm");
		foreach (int id in new[] { 5, 108 })
		{
			GameObject weapon = new GameObject("weapon" + id);
			weapon.AddComponent<vp_FPSShooter>().weapon_id = id;
			lordevan_mine_controller.player_camera_comp.m_Weapons.Add(weapon);
		}
		System.Func<string> in_hand = () => string.Join(",", lordevan_mine_controller.player_camera_comp.m_Weapons.Where(w => w.activeSelf).Select(w => w.name));
		EngineHost.Frames(5);
		Assert.Equal("weapon5", in_hand());
		// Each turn is followed by a frame with the wheel at rest, so every step counts as one
		// change. Down goes to weapon 108, up returns to weapon 5, and a further up leaves nothing
		// in hand.
		foreach ((float turn, string held) in new[] { (-1f, "weapon108"), (1f, "weapon5"), (1f, "") })
		{
			EngineHost.SetAxis("Mouse ScrollWheel", turn);
			EngineHost.Frame();
			EngineHost.SetAxis("Mouse ScrollWheel", 0);
			EngineHost.Frame();
			Assert.Equal(held, in_hand());
		}
	}
}
