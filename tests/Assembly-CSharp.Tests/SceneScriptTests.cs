/*
 * Runs single scene scripts through EngineHost's simulated frames and checks what they do to
 * transforms, cameras, activity and loaded levels. Each test builds bare GameObjects that carry
 * the component under test and sets its public fields. It then steps frames with EngineHost.Frame
 * or Frames, passing a count and, where given, the seconds per frame, and asserts the outcome.
 * Components that need their fields before they start are added to an inactive object and
 * activated afterwards, because Unity delays Awake and OnEnable on an inactive object until
 * SetActive(true). Shared engine state such as Time.timeScale and the Screen size is set inside
 * the test that relies on it.
 */
using UnityEngine;
using Xunit;

public class SceneScriptTests : EngineTest
{
	/// <summary>
	/// Compares by the length of the difference with a 0.01 tolerance, because Euler angles and
	/// scales come from float math. On failure the message prints both vectors.
	/// </summary>
	static void near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

	[Fact]
	public void spinners_turn_by_their_speed_and_lordevan_rotate_keeps_turning_while_paused()
	{
		GameObject spinner = new GameObject("spinner", typeof(rotate_y));
		GameObject paused = new GameObject("paused", typeof(lordevan_rotate));
		paused.GetComponent<lordevan_rotate>().rot_y = 1;
		// With the time scale at zero, rotate_y is expected to stay still over 30 frames of 0.01
		// s. lordevan_rotate with rot_y = 1 still reaches 39 degrees about y, so it does not
		// depend on scaled time.
		Time.timeScale = 0f;
		EngineHost.Frames(30, 0.01f);
		near(Vector3.zero, spinner.transform.eulerAngles);
		near(new Vector3(0, 39, 0), paused.transform.eulerAngles);
		Time.timeScale = 1f;
		// Once time runs again, the same 30 frames turn rotate_y to 39 degrees about z, the axis
		// this assertion checks.
		EngineHost.Frames(30, 0.01f);
		near(new Vector3(0, 0, 39), spinner.transform.eulerAngles);
	}

	[Fact]
	public void look_direction_and_global_rotation_hold_their_world_rotation_under_a_turning_parent()
	{
		GameObject parent = new GameObject("parent", typeof(rotate_y));
		GameObject look = new GameObject("look", typeof(lordevan_look_direction));
		GameObject inv = new GameObject("inv", typeof(inv_global_rotation));
		// Both children hang under a parent that turns every frame, so any world rotation they
		// hold after 20 frames comes from their own scripts.
		look.transform.parent = parent.transform;
		inv.transform.parent = parent.transform;
		look.GetComponent<lordevan_look_direction>().y_rot = 90;
		inv.GetComponent<inv_global_rotation>().rot_x = 30;
		EngineHost.Frames(20);
		near(new Vector3(0, 90, 0), look.transform.eulerAngles);
		near(new Vector3(30, 0, 0), inv.transform.eulerAngles);
	}

	[Fact]
	public void panel_scaler_follows_the_screen_and_panel_limit_clamps_x()
	{
		Screen.width = 1920;
		Screen.height = 1080;
		GameObject panel = new GameObject("panel", typeof(hf_panel_scaler), typeof(lordevan_panel_pos_limit));
		panel.transform.localPosition = new Vector3(400, 5, 0);
		EngineHost.Frame();
		// The expected uniform scale is the aspect ratio times 0.54545 plus 0.031819. Here 1920 /
		// 1080 ≈ 1.7778, times 0.54545 ≈ 0.9697, plus 0.0318 ≈ 1.0015.
		float s = 1920f / 1080f * 0.54545f + 0.031819f;
		near(new Vector3(s, s, s), panel.transform.localScale);
		// x is clamped to ±250 while y and z are left alone. So 400 becomes 250 here, and -300
		// becomes -250 below.
		near(new Vector3(250, 5, 0), panel.transform.localPosition);
		panel.transform.localPosition = new Vector3(-300, 0, 0);
		EngineHost.Frame();
		Assert.Equal(-250f, panel.transform.localPosition.x);
	}

	[Fact]
	public void auto_inactive_hides_its_object_after_its_time_and_starts_again_when_shown()
	{
		GameObject popup = new GameObject("popup", typeof(hf_auto_inactive));
		popup.GetComponent<hf_auto_inactive>().time = 0.5f;
		// Toggling off and on after time is set gives the component a fresh enable with 0.5 s
		// already in place.
		popup.SetActive(false);
		popup.SetActive(true);
		// 20 frames of 0.02 s make 0.4 s, still short of 0.5 s, so the object stays visible. Ten
		// more frames bring it to 0.6 s and the object is hidden. Showing it again restarts the
		// count, so another 0.4 s leaves it visible.
		EngineHost.Frames(20, 0.02f);
		Assert.True(popup.activeSelf);
		EngineHost.Frames(10, 0.02f);
		Assert.False(popup.activeSelf);
		popup.SetActive(true);
		EngineHost.Frames(20, 0.02f);
		Assert.True(popup.activeSelf);
	}

	[Fact]
	public void kept_objects_survive_a_level_load_and_the_menu_music_is_made_once()
	{
		GameObject music = EngineHost.Prefab("menu_BGM_audio");
		music.AddComponent<lordevan_dont_destroy_on_load>();
		GameObject manager = new GameObject("bgm");
		// Added while inactive so that Awake and OnEnable run only after SetActive(true), when
		// audio_obj is already assigned.
		manager.SetActive(false);
		manager.AddComponent<lordevan_bgm_manager>().audio_obj = music;
		manager.SetActive(true);
		// After the load, the clone of the music prefab survives and the manager is destroyed.
		// Assert.False relies on Unity's bool conversion, which is false for a destroyed object.
		Application.LoadLevel("menu_setting");
		EngineHost.Frame();
		Assert.NotNull(GameObject.Find("menu_BGM_audio(Clone)"));
		Assert.False(manager);
		// A second manager given the same prefab must not make another clone, so exactly one
		// object with the clone's name exists afterwards.
		GameObject again = new GameObject("bgm");
		again.SetActive(false);
		again.AddComponent<lordevan_bgm_manager>().audio_obj = music;
		again.SetActive(true);
		Assert.Single(EngineHost.objects, o => o.name == "menu_BGM_audio(Clone)");
	}

	[Fact]
	public void destroy_by_name_removes_the_named_object_and_destroy_android_removes_itself()
	{
		new GameObject("AdMobManager");
		GameObject killer = new GameObject("killer");
		// The target name is assigned before activation, so the component already has it when it
		// starts.
		killer.SetActive(false);
		killer.AddComponent<lordevan_destroy_specific_obj>().destroy_obj_name = "AdMobManager";
		killer.SetActive(true);
		GameObject android = new GameObject("android_only", typeof(lordevan_destroy_android));
		// One frame is enough: the named object is gone, the android-only object has removed
		// itself, and the killer object is still alive.
		EngineHost.Frame();
		Assert.Null(GameObject.Find("AdMobManager"));
		Assert.False(android);
		Assert.True(killer);
	}

	[Fact]
	public void load_additive_loads_its_scene_beside_the_current_one()
	{
		GameObject loader = new GameObject("loader");
		loader.AddComponent<load_additive>().scene_name = "menu_top_bar";
		EngineHost.Frame();
		// EngineHost.levels records additively loaded scene names, and the loader object is
		// expected to stay.
		Assert.Equal(new[] { "menu_top_bar" }, EngineHost.levels);
		Assert.True(loader);
	}

	[Fact]
	public void camera_toggle_swaps_the_cameras_on_c_and_the_top_view_follows_and_zooms()
	{
		GameObject main = new GameObject("main", typeof(Camera), typeof(hf_toggle_camera_mode));
		GameObject other = new GameObject("other", typeof(Camera));
		other.camera.enabled = false;
		main.GetComponent<hf_toggle_camera_mode>().another_camera = other;
		// A frame before the key press lets the toggle start. Pressing C then disables the main
		// camera and enables the other one.
		EngineHost.Frame();
		EngineHost.PressKey(KeyCode.C);
		EngineHost.Frame();
		Assert.False(main.camera.enabled);
		Assert.True(other.camera.enabled);

		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(3, 0, 4);
		GameObject top = new GameObject("top", typeof(Camera), typeof(Animation));
		// Kept inactive while the top-view scripts are added and the target is set, so they start
		// with target_obj in place.
		top.SetActive(false);
		top_view_camera view = top.AddComponent<top_view_camera>();
		top.AddComponent<hf_top_camera_anim>();
		view.target_obj = target;
		top.SetActive(true);
		EngineHost.Frame();
		// The camera sits at the target plus (0, 10, -10), so from (3, 0, 4) it goes to (3, 10,
		// -6), with a 30-degree field of view.
		near(new Vector3(3, 10, -6), top.transform.position);
		Assert.Equal(30f, top.camera.fieldOfView);
		// A zoom toggle right after start leaves the view at 30. After 30 more frames, the same
		// call narrows it to 20.
		view.toggle_zoom();
		Assert.Equal(30f, top.camera.fieldOfView);
		EngineHost.Frames(30);
		view.toggle_zoom();
		Assert.Equal(20f, top.camera.fieldOfView);
		// Sent as a message, play_dash_anim starts the dashCamera clip on the Animation component.
		top.SendMessage("play_dash_anim");
		Assert.True(top.animation.IsPlaying("dashCamera"));
	}

	[Fact]
	public void store_models_show_one_at_a_time_and_tab_buttons_switch_their_look()
	{
		GameObject models = new GameObject("models");
		lordevan_store_object_models store = models.AddComponent<lordevan_store_object_models>();
		store.model_objs = new[] { new GameObject("m0"), new GameObject("m1"), new GameObject("m2") };
		// show_obj activates only the model at the given index and deactivates the others.
		store.show_obj(1);
		Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(store.model_objs, m => m.activeSelf));

		GameObject tab = new GameObject("tab");
		lordevan_button_select button = tab.AddComponent<lordevan_button_select>();
		button.on_sprite_obj = new GameObject("on");
		button.off_sprite_obj = new GameObject("off");
		button.label_obj = new GameObject("label", typeof(UILabel));
		button.on_label_color = new Color(1, 1, 0, 1);
		button.off_label_color = new Color(0.5f, 0.5f, 0.5f, 1);
		// button_off and button_on swap which sprite object is active and recolor the label with
		// the matching color.
		tab.SendMessage("button_off");
		Assert.False(button.on_sprite_obj.activeSelf);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), button.label_obj.GetComponent<UILabel>().color);
		tab.SendMessage("button_on");
		Assert.True(button.on_sprite_obj.activeSelf);
		Assert.False(button.off_sprite_obj.activeSelf);
		Assert.Equal(new Color(1, 1, 0, 1), button.label_obj.GetComponent<UILabel>().color);
	}

	[Fact]
	public void the_ui_test_button_shows_the_next_sprite_and_wraps_after_the_last()
	{
		GameObject go = new GameObject("ugui_test");
		// Inactive until the text, image, map and entry prefab are assigned, so ugui_test_cont
		// starts with them.
		go.SetActive(false);
		ugui_test_cont t = go.AddComponent<ugui_test_cont>();
		t.text_obj = new GameObject("text").AddComponent<UnityEngine.UI.Text>();
		t.image_1_obj = new GameObject("image").AddComponent<UnityEngine.UI.Image>();
		t.contents_map = new GameObject("contents");
		t.entry_map_prefab = EngineHost.Prefab("entry");
		go.SetActive(true);
		// Starting the component fills contents_map with five entries built from the entry prefab.
		EngineHost.Frame();
		Assert.Equal(5, t.contents_map.transform.childCount);
		// After 256 clicks the text holds the last click's name and the image is back on the first
		// sprite, which the test takes as the index wrapping.
		for (int i = 0; i < 256; i++) t.lordevan_click("b" + i);
		Assert.Equal("b255", t.text_obj.text);
		Assert.Same(t._sprite[0], t.image_1_obj.sprite);
	}
}
