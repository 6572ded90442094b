/*
 * Checks settings, the player name, key bindings and screenshots that must survive a restart. Each
 * test writes values into the stores, makes the scene by hand, runs frames and reads the labels,
 * sliders and MobileMove statics. relaunch stands for a fresh start between the writing part and
 * the reading part. settings_scene wires every field of the settings controller while its object
 * is inactive and loads the data first, as the home menu would.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Stands for whatever in a settings scene listens to the joystick messages.
public class joystick_probe : MonoBehaviour
{
	/// <summary>
	/// The messages are recorded in the order they arrive, so a test can check both their sequence
	/// and the last one.
	/// </summary>
	public List<string> got = new List<string>();
	public void joystick_on() { got.Add("on"); }
	public void joystick_off() { got.Add("off"); }
	public void joystick_size_change(float size) { got.Add("size " + size); }
}

public class SavedDataTests : EngineTest
{
	static Slider slider(string name) { return new GameObject(name).AddComponent<Slider>(); }

	// The objects of menu_setting that hf_setting_contoller's fields point at; the home menu has loaded the data.
	static hf_setting_contoller settings_scene()
	{
		DataController.load_all_data();
		GameObject go = new GameObject("SettingController");
		// The object is inactive while joystick_probe and the controller's fields are added, so
		// the controller starts fully wired, and its messages on that object reach the probe.
		go.SetActive(false);
		go.AddComponent<joystick_probe>();
		hf_setting_contoller s = go.AddComponent<hf_setting_contoller>();
		s.control_button_label = new GameObject("control_label", typeof(Text));
		s.sound_button_label = new GameObject("sound_label", typeof(Text));
		s.block_shadow_label = new GameObject("shadow_label", typeof(Text));
		s.slider_obj = new GameObject("sensi", typeof(Slider));
		s.control_size_slider_obj = new GameObject("control_size", typeof(Slider));
		s.slider_gun_size = slider("gun_size"); s.slider_gun_v = slider("gun_v"); s.slider_gun_h = slider("gun_h");
		s.slider_jump_size = slider("jump_size"); s.slider_jump_v = slider("jump_v"); s.slider_jump_h = slider("jump_h");
		s.slider_aim_size = slider("aim_size"); s.slider_aim_v = slider("aim_v"); s.slider_aim_h = slider("aim_h");
		s.aim_button_text = new GameObject("aim_text").AddComponent<Text>();
		s.aim_button_tran = new GameObject("aim_preview").transform;
		go.SetActive(true);
		EngineHost.Frame();
		return s;
	}

	static string label(GameObject obj) { return obj.GetComponent<Text>().text; }

	[Fact]
	public void the_name_screen_prefills_and_saves_the_name_then_the_lobby_opens_straight_away()
	{
		InputField field = new GameObject("ugui_user_name_input").AddComponent<InputField>();
		GameObject screen = new GameObject("NameController", typeof(hf_player_name_controller));
		EngineHost.Frame();
		// With no saved name the field is prefilled with Player. After Zed is saved, the home menu
		// opens the lobby without passing through the name screen again.
		Assert.Equal("Player", field.text);
		field.text = "Zed";
		FmStatSharp.after_player_name_scene = "menu_lobby";
		screen.SendMessage("set_name_and_go_next");
		EngineHost.Frames(30);
		Assert.Equal(new[] { "menu_lobby" }, EngineHost.levels);
		relaunch();
		MenuHome.make();
		EngineHost.Frame();
		press("goto_menu_lobby");
		Assert.Equal(new[] { "menu_lobby" }, EngineHost.levels);
	}

	[Fact]
	public void the_ngui_name_field_shows_the_saved_name_and_with_no_next_scene_goes_home()
	{
		ZDatabase.instance.WriteEnc("PlayerName", "Ann");
		UIInput field = new GameObject("user_name_input").AddComponent<UIInput>();
		GameObject screen = new GameObject("NameController", typeof(hf_player_name_controller));
		EngineHost.Frame();
		Assert.Equal("Ann", field.text);
		field.text = "Bo";
		screen.SendMessage("set_name_and_go_next");
		EngineHost.Frames(30);
		// With no next scene set, saving the name goes to menu_home.
		Assert.Equal(new[] { "menu_home" }, EngineHost.levels);
		Assert.Equal("Bo", DataController.road_string("PlayerName"));
	}

	[Fact]
	public void settings_start_shows_the_saved_values()
	{
		ZDatabase.instance.WriteEnc("data_control", 0);
		ZDatabase.instance.WriteEnc("data_sound", 0);
		ZDatabase.instance.WriteEnc("data_block_shadow", 0);
		ZDatabase.instance.WriteEnc("data_sensi", 1.5f);
		relaunch();
		hf_setting_contoller s = settings_scene();
		Assert.Equal("D-PAD", label(s.control_button_label));
		Assert.Equal("OFF", label(s.sound_button_label));
		Assert.Equal("OFF", label(s.block_shadow_label));
		Assert.Equal(0f, AudioListener.volume);
		// The stored sensitivity of 1.5 appears as 0.75 on the slider. With control 0 the joystick
		// gets a size of 1 and is then switched off.
		Assert.Equal(0.75f, s.slider_obj.GetComponent<Slider>().value);
		Assert.Equal(new[] { "size 1", "off" }, s.GetComponent<joystick_probe>().got);
		Assert.Equal("ALWAYS ON", s.aim_button_text.text);
	}

	[Fact]
	public void the_toggles_change_save_and_announce_their_values_across_a_restart()
	{
		hf_setting_contoller s = settings_scene();
		s.SendMessage("toggle_control");
		s.SendMessage("toggle_sound");
		s.SendMessage("toggle_block_shadow");
		// From the defaults, one press of each toggle gives D-PAD, sound OFF with volume 0, and
		// shadows OFF, and the joystick is told off.
		Assert.Equal("D-PAD", label(s.control_button_label));
		Assert.Equal("OFF", label(s.sound_button_label));
		Assert.Equal("OFF", label(s.block_shadow_label));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("off", s.GetComponent<joystick_probe>().got.Last());
		Assert.Equal(0, MobileMove.data_control);
		relaunch();
		s = settings_scene();
		// After a restart the saved D-PAD is toggled back to JOYSTICK, while sound and shadows
		// stay off as saved.
		s.toggle_control();
		Assert.Equal("on", s.GetComponent<joystick_probe>().got.Last());
		Assert.Equal("JOYSTICK", label(s.control_button_label));
		Assert.Equal("OFF", label(s.sound_button_label));
		Assert.Equal(0, DataController.data_block_shadow);
	}

	[Fact]
	public void sliders_and_button_layout_are_kept_only_through_save_sensi_and_back()
	{
		hf_setting_contoller s = settings_scene();
		s.on_sensitivity_change(0.25f);
		s.on_control_size_change(0.8f);
		// A control size of 0.8 sets the arrow size to 0.3 × 1.6 of the screen height, and a gun
		// size of 1 gives a scale of 1.5.
		Assert.Equal(Screen.height * 0.3f * 1.6f, MobileMove.arrow_size, 3);
		s.slider_gun_size.value = 1f;
		s.on_gun_size_change(1f);
		Assert.Equal(1.5f, MobileMove.gun_button_scale);
		s.aim_button_off();
		// The values reach the next start only through save_sensi_and_back, which is why each
		// restart here is preceded by one.
		s.save_sensi_and_back();
		relaunch();
		s = settings_scene();
		Assert.Equal(0.25f, s.slider_obj.GetComponent<Slider>().value, 5);
		Assert.Equal(0.8f, s.control_size_slider_obj.GetComponent<Slider>().value, 5);
		Assert.Equal(1.5f, MobileMove.gun_button_scale);
		Assert.Equal("SNIPER RIFLE ONLY", s.aim_button_text.text);
		// Reset to default and saved, the buttons come back at scale 1 and position 1 after a
		// restart, with aiming enabled.
		s.set_to_default_buttons();
		s.save_sensi_and_back();
		relaunch();
		DataController.load_all_data();
		Assert.Equal(1f, MobileMove.gun_button_scale);
		Assert.Equal(1f, MobileMove.jump_button_h);
		Assert.True(MobileMove.is_aim_enable);
	}

	[Fact]
	public void the_aim_button_is_placed_where_the_aim_sliders_put_it_before_and_after_a_restart()
	{
		hf_setting_contoller s = settings_scene();
		s.on_aim_size_change(0.75f);
		s.on_aim_vertival_change(0.6f);
		s.on_aim_horizontal_change(0.5f);
		// A new aim button placed after the three slider calls must sit where the preview
		// transform was moved and have a scale of 1.5.
		GameObject aim = new GameObject("aim_button", typeof(lordevan_aim_button));
		Vector3 placed = aim.transform.localPosition;
		Assert.Equal(s.aim_button_tran.localPosition, placed);
		Assert.Equal(1.5f, aim.transform.localScale.x, 4);
		// The slider values are set before saving, so they are what the next start reloads.
		s.slider_aim_size.value = 0.75f; s.slider_aim_v.value = 0.6f; s.slider_aim_h.value = 0.5f;
		s.save_sensi_and_back();
		relaunch();
		DataController.load_all_data();
		aim = new GameObject("aim_button", typeof(lordevan_aim_button));
		Assert.Equal(placed, aim.transform.localPosition);
		Assert.Equal(1.5f, aim.transform.localScale.x, 4);
	}

	[Fact]
	public void key_bindings_answer_through_input_and_are_reset_once_per_install()
	{
		new GameObject("cinput", typeof(lordevan_cinput));
		EngineHost.Frames(4);
		// Four frames in, the binding component has set this preference to 1, which marks the
		// reset as done for this install.
		Assert.Equal(1, PlayerPrefs.GetInt("input_iko11"));
		EngineHost.PressKey(KeyCode.W);
		EngineHost.PressKey(KeyCode.LeftShift);
		EngineHost.Frame();
		Assert.True(cInput.GetKeyDown("Forward"));
		Assert.True(cInput.GetKey("Crouch"));
		Assert.False(cInput.GetKey("Back"));
		// After Forward is rebound to UpArrow, the new key answers for it.
		cInput.SetKey("Forward", "UpArrow");
		EngineHost.PressKey(KeyCode.UpArrow);
		EngineHost.Frame();
		Assert.True(cInput.GetKeyDown("Forward"));
	}

	[Fact]
	public void the_rebinding_menu_opens_with_its_skin()
	{
		GameObject go = new GameObject("options");
		go.SetActive(false);
		GUISkin skin = new GUISkin();
		go.AddComponent<lordevan_cinput_options>().skin = skin;
		go.SetActive(true);
		EngineHost.Frame();
		// Opening the options sets the given skin on cInput and shows its menu.
		Assert.Same(skin, cInput.cSkin);
		Assert.True(cInput.showing_menu);
	}

	[Fact]
	public void pressing_p_writes_the_screenshot_and_at_2208_two_more_sizes()
	{
		test_take_screenshot shot = new GameObject("screenshot").AddComponent<test_take_screenshot>();
		shot.sc_width = 2208;
		shot.sc_height = 1242;
		EngineHost.Frame();
		EngineHost.PressKey(KeyCode.P);
		EngineHost.Frames(2);
		// The screenshots are sorted by name. At 2208 × 1242, three files are written, the first
		// at 1136 × 640 and the last at full size, with no ReadPixels message logged.
		string[] files = Directory.GetFiles(data_dir, "sc*.png").Select(Path.GetFileName).OrderBy(f => f).ToArray();
		Assert.Equal(3, files.Length);
		Assert.DoesNotContain(EngineHost.log, l => l.Contains("ReadPixels"));
		Assert.StartsWith("sc1136x640-", files[0]);
		Assert.StartsWith("sc2208x1242-", files[2]);
		byte[] png = File.ReadAllBytes(Path.Combine(data_dir, files[2]));
		// These are the first four bytes of the PNG signature. The IHDR chunk stores the width and
		// height as big-endian integers at byte offsets 16 and 20.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4).ToArray());
		Assert.Equal(2208, System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
		Assert.Equal(1242, System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
	}
}
