/*
 * Runs the settings screen. On Start it reads stored options from DataController's static fields
 * and from ZDatabase, shows them on UI Text labels, and applies them: audio volume, sensitivity,
 * control size, control type and the button-layout sliders. Each toggle writes its change to
 * ZDatabase and also to static fields on DataController or MobileMove, so other code sees the
 * change at once. The slider callbacks turn 0..1 slider values into MobileMove scales and
 * positions through the static mapping helpers. load_button_setting applies the same mapping to
 * the stored key names without needing a screen instance. Slider positions are stored only when
 * save_sensi_and_back runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class hf_setting_contoller : MonoBehaviour
{
	public GameObject control_button_label;
	private Text control_button_label_comp;
	public GameObject control_size_slider_obj;
	private Slider control_size_slider_comp;
	private float control_size;
	public GameObject sound_button_label;
	private Text sound_button_label_comp;
	public GameObject slider_obj;
	private Slider sensi_slider_comp;
	private float sensi;
	/// <summary>
	/// The sensitivity slider's value times this gives the sensitivity, so a stored sensitivity of
	/// 1.0 puts the slider at 0.5.
	/// </summary>
	private float max_sensi;
	public GameObject block_shadow_label;
	private Text block_shadow_label_comp;
	public GameObject tab_general_obj;
	public GameObject tab_controls_obj;
	public GameObject options_general;
	public GameObject options_controls;
	public Slider slider_gun_size;
	public Slider slider_gun_v;
	public Slider slider_gun_h;
	public Slider slider_jump_size;
	public Slider slider_jump_v;
	public Slider slider_jump_h;
	public Slider slider_aim_size;
	public Slider slider_aim_v;
	public Slider slider_aim_h;
	public Text aim_button_text;
	public Transform aim_button_tran;
	/// <summary>
	/// Sets max_sensi to 2 before Start divides by it.
	/// </summary>
	public hf_setting_contoller()
	{
		this.max_sensi = 2f;
	}
	public virtual void Start()
	{
		this.control_button_label_comp = this.control_button_label.GetComponent<Text>();
		// Only the values 1 and 0 set the label text; any other value leaves the text set in the
		// scene.
		if (DataController.data_control == 1)
		{
			this.control_button_label_comp.text = "JOYSTICK";
		}
		else
		{
			if (DataController.data_control == 0)
			{
				this.control_button_label_comp.text = "D-PAD";
			}
		}
		this.sound_button_label_comp = this.sound_button_label.GetComponent<Text>();
		if (DataController.data_sound == 1)
		{
			this.sound_button_label_comp.text = "ON";
		}
		else
		{
			if (DataController.data_sound == 0)
			{
				this.sound_button_label_comp.text = "OFF";
			}
		}
		// Applies the stored sound choice through AudioListener.volume, which mutes or restores
		// all audio at once.
		if (DataController.data_sound == 0)
		{
			AudioListener.volume = 0f;
		}
		else
		{
			AudioListener.volume = 1f;
		}
		this.block_shadow_label_comp = this.block_shadow_label.GetComponent<Text>();
		if (DataController.data_block_shadow == 1)
		{
			this.block_shadow_label_comp.text = "ON";
		}
		else
		{
			if (DataController.data_block_shadow == 0)
			{
				this.block_shadow_label_comp.text = "OFF";
			}
		}
		this.sensi_slider_comp = this.slider_obj.GetComponent<Slider>();
		// If no value is stored, sensitivity defaults to 1, which is the slider's midpoint 0.5.
		this.sensi = MonoSingleton<ZDatabase>.instance.ReadEncFloat("data_sensi", 1f);
		// Going through the change handler gives sensi the same value a slider move would, since
		// (sensi / 2) * 2 == sensi.
		this.on_sensitivity_change(this.sensi / this.max_sensi);
		this.sensi_slider_comp.value = this.sensi / this.max_sensi;
		this.control_size_slider_comp = this.control_size_slider_obj.GetComponent<Slider>();
		this.control_size = MonoSingleton<ZDatabase>.instance.ReadEncFloat("data_control_size", 0.5f);
		// Sets MobileMove.arrow_size and sends the joystick size before the slider shows the
		// value, so the controls are sized from the stored value.
		this.on_control_size_change(this.control_size);
		this.control_size_slider_comp.value = this.control_size;
		// Re-selecting the stored control type sends joystick_on or joystick_off, so joystick
		// components on this GameObject match the setting. A value other than 0 or 1 does nothing
		// here.
		this.select_control(DataController.data_control);
		// Button sliders are filled last, once the labels above are set up.
		this.init_buttons();
	}
	public virtual void Update()
	{
	}
	/// <summary>
	/// Flips between 0 (D-pad) and 1 (joystick) through select_control; any other stored value
	/// leaves everything unchanged.
	/// </summary>
	public virtual void toggle_control()
	{
		Debug.Log("toggle control");
		if (DataController.data_control == 1)
		{
			this.select_control(0);
		}
		else
		{
			if (DataController.data_control == 0)
			{
				this.select_control(1);
			}
		}
	}
	/// <summary>
	/// Keeps ZDatabase, DataController.data_control, MobileMove.data_control and the label in
	/// agreement. The SendMessage only reaches components on this GameObject, and
	/// DontRequireReceiver avoids an error when none handles it.
	/// </summary>
	public virtual void select_control(int p_control)
	{
		if (p_control == 0)
		{
			MonoSingleton<ZDatabase>.instance.WriteEnc("data_control", 0);
			DataController.data_control = 0;
			MobileMove.data_control = 0;
			this.control_button_label_comp.text = "D-PAD";
			this.gameObject.SendMessage("joystick_off", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (p_control == 1)
			{
				MonoSingleton<ZDatabase>.instance.WriteEnc("data_control", 1);
				DataController.data_control = 1;
				MobileMove.data_control = 1;
				this.control_button_label_comp.text = "JOYSTICK";
				this.gameObject.SendMessage("joystick_on", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	public virtual void toggle_sound()
	{
		Debug.Log("toggle sound");
		// Unlike control and shadow, sound is toggled inline. The volume is set again afterwards
		// from the new value.
		if (DataController.data_sound == 1)
		{
			MonoSingleton<ZDatabase>.instance.WriteEnc("data_sound", 0);
			DataController.data_sound = 0;
			this.sound_button_label_comp.text = "OFF";
		}
		else
		{
			if (DataController.data_sound == 0)
			{
				MonoSingleton<ZDatabase>.instance.WriteEnc("data_sound", 1);
				DataController.data_sound = 1;
				this.sound_button_label_comp.text = "ON";
			}
		}
		if (DataController.data_sound == 0)
		{
			AudioListener.volume = 0f;
		}
		else
		{
			AudioListener.volume = 1f;
		}
	}
	public virtual void toggle_block_shadow()
	{
		Debug.Log("toggle_block_shadow");
		if (DataController.data_block_shadow == 1)
		{
			this.set_block_shadow(0);
		}
		else
		{
			if (DataController.data_block_shadow == 0)
			{
				this.set_block_shadow(1);
			}
		}
	}
	/// <summary>
	/// Any value other than 0 counts as on, so unlike the toggles it never leaves the state
	/// unchanged.
	/// </summary>
	public virtual void set_block_shadow(int p_stat)
	{
		if (p_stat == 0)
		{
			MonoSingleton<ZDatabase>.instance.WriteEnc("data_block_shadow", 0);
			DataController.data_block_shadow = 0;
			this.block_shadow_label_comp.text = "OFF";
		}
		else
		{
			MonoSingleton<ZDatabase>.instance.WriteEnc("data_block_shadow", 1);
			DataController.data_block_shadow = 1;
			this.block_shadow_label_comp.text = "ON";
		}
	}
	/// <summary>
	/// Resets only the control type to 1 (joystick), writing storage, DataController and the label
	/// directly.
	/// </summary>
	public virtual void set_to_default()
	{
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_control", 1);
		DataController.data_control = 1;
		this.control_button_label_comp.text = "JOYSTICK";
	}
	public virtual void on_sensitivity_change(float input)
	{
		// Maps the 0..1 slider value to 0..max_sensi; for example, 0.37 gives 0.74. The value is
		// kept in memory until save_sensi_and_back.
		this.sensi = input * this.max_sensi;
		input = Mathf.Round(input * 100) / 100f * this.max_sensi;
	}
	public virtual void on_control_size_change(float input)
	{
		this.control_size = input;
		// Arrow size scales with screen height: at height 720 and input 0.5, the size is 720 * 0.3
		// * 1 = 216, and input 1.0 doubles it.
		MobileMove.arrow_size = Screen.height * 0.3f * (input * 2f);
		// Sends input * 2, so the default 0.5 sends a factor of 1.
		this.gameObject.SendMessage("joystick_size_change", input * 2f, SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// The only place sensitivity and control size are stored; both keep their last slider values
	/// from memory.
	/// </summary>
	public virtual void save_sensi_and_back()
	{
		Debug.Log("save sensi");
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_sensi", this.sensi);
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_control_size", this.control_size);
		this.save_buttons_setting();
	}
	public virtual void init_buttons()
	{
		// Defaults match load_button_setting and set_to_default_buttons: 0.5 for size and
		// vertical, 0.75 for horizontal.
		this.slider_gun_size.value = DataController.road_float("data_gun_b_size", 0.5f);
		this.slider_gun_v.value = DataController.road_float("data_gun_b_v", 0.5f);
		this.slider_gun_h.value = DataController.road_float("data_gun_b_h", 0.75f);
		this.slider_jump_size.value = DataController.road_float("data_jump_b_size", 0.5f);
		this.slider_jump_v.value = DataController.road_float("data_jump_b_v", 0.5f);
		this.slider_jump_h.value = DataController.road_float("data_jump_b_h", 0.75f);
		this.slider_aim_size.value = DataController.road_float("data_aim_b_size", 0.5f);
		this.slider_aim_v.value = DataController.road_float("data_aim_b_v", 0.5f);
		this.slider_aim_h.value = DataController.road_float("data_aim_b_h", 0.75f);
		// Reads the stored aim flag into MobileMove first, so the label and flag shown come from
		// storage, not from a previous visit.
		hf_setting_contoller.load_aim_button_setting();
		this.set_aim_button_setting(MobileMove.is_aim_enable);
	}
	/// <summary>
	/// Static, so game scenes can apply the stored layout without this screen. It uses the same key
	/// names, defaults and mappings as the slider callbacks.
	/// </summary>
	public static void load_button_setting()
	{
		MobileMove.gun_button_scale = hf_setting_contoller.get_option_size(DataController.road_float("data_gun_b_size", 0.5f));
		MobileMove.gun_button_v = hf_setting_contoller.get_vertical_pos(DataController.road_float("data_gun_b_v", 0.5f));
		MobileMove.gun_button_h = hf_setting_contoller.get_horizontal_pos(DataController.road_float("data_gun_b_h", 0.75f));
		MobileMove.jump_button_scale = hf_setting_contoller.get_option_size(DataController.road_float("data_jump_b_size", 0.5f));
		MobileMove.jump_button_v = hf_setting_contoller.get_vertical_pos(DataController.road_float("data_jump_b_v", 0.5f));
		MobileMove.jump_button_h = hf_setting_contoller.get_horizontal_pos(DataController.road_float("data_jump_b_h", 0.75f));
		MobileMove.aim_button_scale = hf_setting_contoller.get_aim_button_size(DataController.road_float("data_aim_b_size", 0.5f));
		MobileMove.aim_button_v = hf_setting_contoller.get_aim_button_y(DataController.road_float("data_aim_b_v", 0.5f));
		MobileMove.aim_button_h = hf_setting_contoller.get_aim_button_x(DataController.road_float("data_aim_b_h", 0.75f));
		hf_setting_contoller.load_aim_button_setting();
	}
	public static void load_aim_button_setting()
	{
		// The default 1 means aim is enabled; any stored value other than 1 disables it.
		int aim_enable_value = DataController.road_int("data_is_aim_enable", 1);
		if (aim_enable_value == 1)
		{
			MobileMove.is_aim_enable = true;
		}
		else
		{
			MobileMove.is_aim_enable = false;
		}
	}
	public static void save_aim_button_setting()
	{
		if (MobileMove.is_aim_enable)
		{
			MonoSingleton<ZDatabase>.instance.WriteEnc("data_is_aim_enable", 1);
		}
		else
		{
			MonoSingleton<ZDatabase>.instance.WriteEnc("data_is_aim_enable", 0);
		}
	}
	/// <summary>
	/// Stores the raw slider values, not the mapped scales and positions; the mapping is applied
	/// again on load.
	/// </summary>
	public virtual void save_buttons_setting()
	{
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_gun_b_size", this.slider_gun_size.value);
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_gun_b_v", this.slider_gun_v.value);
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_gun_b_h", this.slider_gun_h.value);
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_jump_b_size", this.slider_jump_size.value);
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_jump_b_v", this.slider_jump_v.value);
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_jump_b_h", this.slider_jump_h.value);
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_aim_b_size", this.slider_aim_size.value);
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_aim_b_v", this.slider_aim_v.value);
		MonoSingleton<ZDatabase>.instance.WriteEnc("data_aim_b_h", this.slider_aim_h.value);
		hf_setting_contoller.save_aim_button_setting();
	}
	/// <summary>
	/// Only moves the sliders and sets the aim flag; nothing is stored until save_sensi_and_back.
	/// </summary>
	public virtual void set_to_default_buttons()
	{
		this.slider_gun_size.value = 0.5f;
		this.slider_gun_v.value = 0.5f;
		this.slider_gun_h.value = 0.75f;
		this.slider_jump_size.value = 0.5f;
		this.slider_jump_v.value = 0.5f;
		this.slider_jump_h.value = 0.75f;
		this.slider_aim_size.value = 0.5f;
		this.slider_aim_v.value = 0.5f;
		this.slider_aim_h.value = 0.75f;
		this.set_aim_button_setting(true);
	}
	public static float get_option_size(float p_input)
	{
		// Maps slider 0..1 to scale 0.5..1.5; the default 0.5 gives 1.0.
		return p_input + 0.5f;
	}
	public static float get_vertical_pos(float p_input)
	{
		// Inverted: slider 1 gives 0, the default 0.5 gives 1.0, and 0 gives 2.
		return (1f - p_input) * 2f;
	}
	public static float get_horizontal_pos(float p_input)
	{
		// Inverted with a wider range: slider 1 gives 0, the default 0.75 gives 1.0, and 0 gives
		// 4.
		return (1f - p_input) * 4f;
	}
	/// <summary>
	/// The gun and jump callbacks write MobileMove at once, so the layout changes live while
	/// dragging, before anything is stored.
	/// </summary>
	public virtual void on_gun_size_change(float input)
	{
		MobileMove.gun_button_scale = hf_setting_contoller.get_option_size(input);
	}
	public virtual void on_gun_vertival_change(float input)
	{
		MobileMove.gun_button_v = hf_setting_contoller.get_vertical_pos(input);
	}
	public virtual void on_gun_horizontal_change(float input)
	{
		MobileMove.gun_button_h = hf_setting_contoller.get_horizontal_pos(input);
	}
	public virtual void on_jump_size_change(float input)
	{
		MobileMove.jump_button_scale = hf_setting_contoller.get_option_size(input);
	}
	public virtual void on_jump_vertival_change(float input)
	{
		MobileMove.jump_button_v = hf_setting_contoller.get_vertical_pos(input);
	}
	public virtual void on_jump_horizontal_change(float input)
	{
		MobileMove.jump_button_h = hf_setting_contoller.get_horizontal_pos(input);
	}
	/// <summary>
	/// MobileMove and the preview transform both get get_aim_button_size (0..2), as
	/// load_button_setting does.
	/// </summary>
	public virtual void on_aim_size_change(float input)
	{
		MobileMove.aim_button_scale = hf_setting_contoller.get_aim_button_size(input);
		// Scales the preview button on screen so it matches the value MobileMove gets.
		this.aim_button_tran.localScale = Vector3.one * hf_setting_contoller.get_aim_button_size(input);
	}
	public virtual void on_aim_vertival_change(float input)
	{
		MobileMove.aim_button_v = hf_setting_contoller.get_aim_button_y(input);
		// localPosition returns a Vector3 copy, so one axis is changed on the copy and the copy is
		// assigned back.
		Vector3 position = this.aim_button_tran.localPosition;
		position.y = hf_setting_contoller.get_aim_button_y(input);
		this.aim_button_tran.localPosition = position;
	}
	public virtual void on_aim_horizontal_change(float input)
	{
		MobileMove.aim_button_h = hf_setting_contoller.get_aim_button_x(input);
		Vector3 position = this.aim_button_tran.localPosition;
		position.x = hf_setting_contoller.get_aim_button_x(input);
		this.aim_button_tran.localPosition = position;
	}
	public static float get_aim_button_size(float p_input)
	{
		// Slider 0.5 gives 1, 0 gives 0, and 1 gives 2.
		return 1 + 2 * (p_input - 0.5f);
	}
	public static float get_aim_button_y(float p_input)
	{
		// The default 0.5 gives exactly the base offset; each 0.1 on the slider moves the button
		// 40 units, so the range is the base ±200.
		return 69.20357f + 400f * (p_input - 0.5f);
	}
	public static float get_aim_button_x(float p_input)
	{
		// Centred on the horizontal default 0.75: slider 1 gives base + 100, and 0 gives base −
		// 300.
		return -98.51086f + 400f * (p_input - 0.75f);
	}
	public virtual void toggle_aim_button_setting()
	{
		// Decides from MobileMove.is_aim_enable, not from the label text.
		if (MobileMove.is_aim_enable)
		{
			this.aim_button_off();
		}
		else
		{
			this.aim_button_on();
		}
	}
	public virtual void set_aim_button_setting(bool p_aim)
	{
		if (p_aim)
		{
			this.aim_button_on();
		}
		else
		{
			this.aim_button_off();
		}
	}
	public virtual void aim_button_on()
	{
		// The flag changes at once but is stored only by save_aim_button_setting.
		this.aim_button_text.text = "ALWAYS ON";
		MobileMove.is_aim_enable = true;
	}
	public virtual void aim_button_off()
	{
		this.aim_button_text.text = "SNIPER RIFLE ONLY";
		MobileMove.is_aim_enable = false;
	}
}
