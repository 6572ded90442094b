/*
 * Checks the stamina gauge, the timed stamina refill, buying stamina with gems, in-app gem and
 * weapon purchases, and the store window switch. Helper methods build each screen from bare
 * GameObjects, adding components to inactive objects so their start-up runs after the fields are
 * set. Game state lives in statics (DataController, LordevanDataManager, ShopController.SP,
 * GoogleIAB) and in PlayerPrefs or ZDatabase. Tests write stored values, call relaunch to reload,
 * and read back with DataController.road_int to show that a value persisted. The refill clock is a
 * string of DateTime ticks under data_stamina_time, which save_stamina_time backdates.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests : EngineTest
{
	/// <summary>
	/// Creates a bare object with a UILabel, used for every text field the scripts write to.
	/// </summary>
	static UILabel label(string name) { return new GameObject(name).AddComponent<UILabel>(); }

	// The stamina gauge of the menus: "UI_stamina" with its label and ten gauges.
	static hf_stamina stamina_gauge()
	{
		GameObject go = new GameObject("UI_stamina");
		// Kept inactive until the label and ten gauges are assigned, so hf_stamina starts with
		// them.
		go.SetActive(false);
		hf_stamina s = go.AddComponent<hf_stamina>();
		s.stamina_label = label("stamina_label").gameObject;
		s.stamina_gauges = Enumerable.Range(0, 10).Select(i => new GameObject("gauge" + i)).ToArray();
		go.SetActive(true);
		return s;
	}

	/// <summary>
	/// The gauge shows stamina as the number of active gauge objects.
	/// </summary>
	static int shown(hf_stamina s) { return s.stamina_gauges.Count(g => g.activeSelf); }

	static void save_stamina_time(double seconds_ago)
	{
		// Stores the time as DateTime ticks moved back by the given seconds, simulating a refill
		// clock that started that long ago.
		PlayerPrefs.SetString("data_stamina_time", DateTime.Now.AddSeconds(-seconds_ago).Ticks.ToString());
	}

	[Fact]
	public void the_gauge_shows_the_stamina_and_refreshes_from_the_data()
	{
		DataController.data_stamina = 3;
		hf_stamina s = stamina_gauge();
		// The gauge reads DataController.data_stamina on start. Sending refresh_stamina_with_data
		// makes it read the value again, which gives 7 active gauges.
		EngineHost.Frame();
		Assert.Equal(3, shown(s));
		Assert.Equal("3", s.stamina_label.GetComponent<UILabel>().text);
		DataController.data_stamina = 7;
		s.SendMessage("refresh_stamina_with_data");
		Assert.Equal(7, shown(s));
		s.set_stamina(1);
		Assert.Equal(7, shown(s));
	}

	[Fact]
	public void stamina_comes_back_one_point_every_450_seconds_up_to_ten()
	{
		// At one point per 450 s, stamina 4 with a clock 1000 s old gains 2 points (900 s) on the
		// first frame, giving 6.
		ZDatabase.instance.WriteEnc("data_stamina", 4);
		save_stamina_time(1000);
		relaunch();
		DataController.load_all_data();
		hf_stamina gauge = stamina_gauge();
		new GameObject("stamina_manager", typeof(hf_stamina_time_manager));
		EngineHost.Frame();
		Assert.Equal(6, DataController.data_stamina);
		Assert.Equal(6, shown(gauge));
		// With the clock 460 s old, stamina is still 6 after nine one-second frames and becomes 7
		// after two more.
		save_stamina_time(460);
		EngineHost.Frames(9, 1f);
		Assert.Equal(6, DataController.data_stamina);
		EngineHost.Frames(2, 1f);
		Assert.Equal(7, DataController.data_stamina);
		save_stamina_time(800);
		// Resuming from pause rechecks the clock. A clock 800 s old gives one point (450 s) and is
		// advanced only by that amount, which leaves it 350 s old, as the 340–360 s range checks.
		EngineHost.Pause(true);
		EngineHost.Pause(false);
		Assert.Equal(8, DataController.data_stamina);
		Assert.InRange(DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("data_stamina_time")), 340 * TimeSpan.TicksPerSecond, 360 * TimeSpan.TicksPerSecond);
		// A clock 5000 s old is worth 11 points, but stamina stops at 10. At the cap the clock is
		// reset to the present instead of keeping a partial interval.
		save_stamina_time(5000);
		EngineHost.Pause(false);
		Assert.Equal(10, DataController.data_stamina);
		Assert.True(DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("data_stamina_time")) < TimeSpan.TicksPerMinute);
		// After a relaunch the stored value is read back, showing that the capped stamina was
		// saved.
		relaunch();
		Assert.Equal(10, DataController.road_int("data_stamina", 0));
	}

	[Fact]
	public void the_first_check_only_starts_the_clock()
	{
		// With no saved time, the manager's first check leaves stamina at 2 and only writes a
		// start time.
		DataController.data_stamina = 2;
		new GameObject("stamina_manager", typeof(hf_stamina_time_manager));
		EngineHost.Frame();
		Assert.Equal(2, DataController.data_stamina);
		Assert.NotEqual("", PlayerPrefs.GetString("data_stamina_time"));
	}

	// menu_buy_stamina: the controller with its labels and sounds, and the gauge.
	static hf_buy_stamina_controller buy_scene()
	{
		// The gauge is named UI_stamina so the test can find it later. The controller object
		// carries an AudioSource and named clips, so the sound last played can be read from
		// audio.clip.
		hf_stamina gauge = stamina_gauge();
		GameObject go = new GameObject("BuyStaminaController");
		go.SetActive(false);
		go.AddComponent<AudioSource>();
		hf_menu_audio sounds = go.AddComponent<hf_menu_audio>();
		sounds.se_alert = new AudioClip { name = "se_alert" };
		sounds.se_purchase = new AudioClip { name = "se_purchase" };
		hf_buy_stamina_controller c = go.AddComponent<hf_buy_stamina_controller>();
		c.full_stamina_price_label_obj = label("full_price").gameObject;
		c.left_minutes_label_obj = label("left_minutes").gameObject;
		c.gold_label_obj = label("gold").gameObject;
		go.SetActive(true);
		EngineHost.Frame();
		return c;
	}

	[Fact]
	public void stamina_is_bought_with_gems_one_point_or_a_full_refill()
	{
		ZDatabase.instance.WriteEnc("data_stamina", 6);
		ZDatabase.instance.WriteEnc("data_total_gems", 550);
		hf_buy_stamina_controller c = buy_scene();
		// These numbers fit a price of 100 gems per point. Four missing points show 400G, one
		// point takes 550 to 450, and filling the last 3 takes 450 to 150.
		Assert.Equal("400G", c.full_stamina_price_label_obj.GetComponent<UILabel>().text);
		c.buy_1_stamina();
		Assert.Equal(7, DataController.data_stamina);
		Assert.Equal("450", c.gold_label_obj.GetComponent<UILabel>().text);
		Assert.Equal("se_purchase", c.audio.clip.name);
		c.buy_full_stamina();
		Assert.Equal(10, DataController.data_stamina);
		Assert.Equal(150, LordevanDataManager.data_total_gems);
		Assert.Equal(10, shown(GameObject.Find("UI_stamina").GetComponent<hf_stamina>()));
		// At full stamina, a one-point purchase takes no gems.
		c.buy_1_stamina();
		Assert.Equal(150, LordevanDataManager.data_total_gems);
		relaunch();
		Assert.Equal(150, DataController.road_int("data_total_gems", 0));
		Assert.Equal(10, DataController.road_int("data_stamina", 0));
	}

	[Fact]
	public void buying_stamina_without_the_gems_is_refused_with_the_alert()
	{
		ZDatabase.instance.WriteEnc("data_stamina", 5);
		ZDatabase.instance.WriteEnc("data_total_gems", 450);
		hf_buy_stamina_controller c = buy_scene();
		// 450 gems cannot pay 500 for 5 missing points, so stamina stays the same and the alert
		// clip plays. With 99 gems, a single point at 100 is refused too.
		c.buy_full_stamina();
		Assert.Equal(5, DataController.data_stamina);
		Assert.Equal("se_alert", c.audio.clip.name);
		LordevanDataManager.data_total_gems = 99;
		c.buy_1_stamina();
		Assert.Equal(5, DataController.data_stamina);
		Assert.Equal(99, LordevanDataManager.data_total_gems);
	}

	// menu_store: the store object with the purchase controller and the shop, whose grid holds the weapon entries.
	static hf_purchase_controller store_scene(out UICamera ui)
	{
		// The store object also serves as the item grid. Each weapon label, named after an entry
		// in GameParams.WEAPON1_ITEMS, is one of its children and can be found by name.
		ui = new GameObject("UICamera").AddComponent<UICamera>();
		GameObject go = new GameObject("store");
		go.SetActive(false);
		ShopController shop = go.AddComponent<ShopController>();
		shop.item_grid_obj = go;
		shop.gems_label_obj = label("gems").gameObject;
		foreach (string weapon in GameParams.WEAPON1_ITEMS) label(weapon).transform.parent = go.transform;
		hf_purchase_controller c = go.AddComponent<hf_purchase_controller>();
		// camera_obj is the UICamera whose input flags the test reads. They are off while a
		// purchase answer is pending and back on afterwards.
		c.camera_obj = ui.gameObject;
		c.price_free_label_obj = label("free").gameObject;
		c.price_3000_label_obj = label("p3000").gameObject;
		c.price_5500_label_obj = label("p5500").gameObject;
		c.price_11500_label_obj = label("p11500").gameObject;
		c.price_25000_label_obj = label("p25000").gameObject;
		c.price_90000_label_obj = label("p90000").gameObject;
		go.SetActive(true);
		EngineHost.Frame();
		return c;
	}

	[Fact]
	public void gem_packs_and_weapons_are_granted_only_on_a_paid_answer_and_the_overlay_always_comes_down()
	{
		hf_purchase_controller c = store_scene(out UICamera ui);
		bool overlay_up = false;
		// Wraps the purchase callback to record whether mouse input was off when each answer
		// arrived, then passes the answer on unchanged.
		Action<string, bool> store = GoogleIAB.purchase_answered;
		GoogleIAB.purchase_answered = (sku, paid) => { overlay_up = !ui.useMouse; store(sku, paid); };
		string[] packs = { "15000", "31500", "49500", "90000", "200000" };
		// Without test_pays, every gem pack and the weapon get an unpaid answer. Nothing is
		// granted, but input is restored.
		foreach (string pack in packs) c.SendMessage("push_purchase_add_" + pack + "_g");
		c.push_purchase_weapon("weapon_sniper_rifle");
		Assert.True(overlay_up);
		Assert.True(ui.useMouse && ui.useTouch && ui.useKeyboard);
		Assert.Equal(0, LordevanDataManager.data_total_gems);
		Assert.False(GameParams.GetShopItem("weapon_sniper_rifle").is_own_this());

		// With test_pays set, each pack adds its own amount: 15000 + 31500 + 49500 + 90000 +
		// 200000 comes to 386000.
		GoogleIAB.test_pays = true;
		int total = 0;
		foreach (string pack in packs)
		{
			c.SendMessage("push_purchase_add_" + pack + "_g");
			total += int.Parse(pack);
			Assert.Equal(total, LordevanDataManager.data_total_gems);
		}
		// A paid weapon shows OWNED on its grid label, becomes the equipped item and is still
		// owned after a relaunch.
		c.push_purchase_weapon("weapon_sniper_rifle");
		Assert.True(ui.useMouse);
		Assert.Equal(total + "G", ShopController.SP.gems_label_obj.GetComponent<UILabel>().text);
		Assert.Equal("OWNED", c.transform.Find("weapon_sniper_rifle").GetComponent<UILabel>().text);
		Assert.Equal("weapon_sniper_rifle", ShopController.SP.equipped_item);
		relaunch();
		Assert.Equal(total, DataController.road_int("data_total_gems", 0));
		Assert.True(GameParams.GetShopItem("weapon_sniper_rifle").is_own_this());
	}

	[Fact]
	public void the_store_window_switch_shows_the_coin_window_and_goes_back()
	{
		// show_coin_buy_win moves the coin window to x = 0, parks the weapon window at 2000,
		// disables the main camera and hides the top bar. back_main_win reverses each of these
		// steps and puts the weapon window at 316.9256.
		lordevan_shop_win_manager win = new GameObject("win").AddComponent<lordevan_shop_win_manager>();
		win.coin_buy_win_obj = new GameObject("coin");
		win.main_win_obj = new GameObject("main", typeof(Camera));
		win.weapon_win = new GameObject("weapon");
		win.ugui_top_bar_obj = new GameObject("top_bar");
		win.coin_buy_win_obj.transform.localPosition = new Vector3(2000, 0, 0);
		win.SendMessage("show_coin_buy_win");
		Assert.Equal(0f, win.coin_buy_win_obj.transform.localPosition.x);
		Assert.Equal(2000f, win.weapon_win.transform.localPosition.x);
		Assert.False(win.main_win_obj.camera.enabled);
		Assert.False(win.ugui_top_bar_obj.activeSelf);
		win.SendMessage("back_main_win");
		Assert.Equal(2000f, win.coin_buy_win_obj.transform.localPosition.x);
		Assert.Equal(316.9256f, win.weapon_win.transform.localPosition.x);
		Assert.True(win.main_win_obj.camera.enabled);
		Assert.True(win.ugui_top_bar_obj.activeSelf);
	}
}
