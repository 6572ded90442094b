// Stands in for cInput (a third-party key-binding asset): actions bound to key names, answered
// through the engine's Input. The rebinding menu is not drawn; ShowMenu records that it was asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
	static readonly Dictionary<string, string[]> defaults = new Dictionary<string, string[]>();
	static readonly Dictionary<string, string[]> bindings = new Dictionary<string, string[]>();
	static readonly Dictionary<string, string[]> axes = new Dictionary<string, string[]>();
	static readonly HashSet<string> forbidden = new HashSet<string>();

	public static GUISkin cSkin;
	public static bool showing_menu;

	public static void SetKey(string action, string primary) { SetKey(action, primary, string.Empty); }

	public static void SetKey(string action, string primary, string secondary)
	{
		defaults[action] = new[] { primary, secondary };
		bindings[action] = new[] { primary, secondary };
	}

	/// <summary>
	/// Axes and forbidden keys are only recorded here; nothing reads them, while cInput uses them
	/// for its axes and its rebinding menu.
	/// </summary>
	public static void SetAxis(string axis, string negative, string positive) { axes[axis] = new[] { negative, positive }; }

	public static void ForbidKey(string key) { forbidden.Add(key); }

	public static void ResetInputs2()
	{
		bindings.Clear();
		foreach (KeyValuePair<string, string[]> kv in defaults) bindings[kv.Key] = (string[])kv.Value.Clone();
	}

	public static void ShowMenu(bool show) { showing_menu = show; }

	public static bool GetKey(string action) { return any(action, Input.GetKey); }

	public static bool GetKeyDown(string action) { return any(action, Input.GetKeyDown); }

	static bool any(string action, Func<KeyCode, bool> test)
	{
		if (!bindings.TryGetValue(action, out string[] keys)) return false;
		foreach (string key in keys)
			if (Enum.TryParse(key, out KeyCode code) && code != KeyCode.None && test(code) || wheel(key)) return true;
		return false;
	}

	// The mouse wheel's key names answer while the wheel turns that way (the axis "Mouse ScrollWheel").
	static bool wheel(string key)
	{
		float turn = Input.GetAxis("Mouse ScrollWheel");
		return key == "Mouse Wheel Up" && turn > 0 || key == "Mouse Wheel Down" && turn < 0;
	}
}

// cInput's key names.
public static class Keys
{
	public const string Space = "Space", LeftShift = "LeftShift", UpArrow = "UpArrow", DownArrow = "DownArrow", RightArrow = "RightArrow";
	public const string Joy1Axis1Negative = "Joy1Axis1Negative", Joy1Axis1Positive = "Joy1Axis1Positive";
	public const string Joy1Axis2Negative = "Joy1Axis2Negative", Joy1Axis2Positive = "Joy1Axis2Positive";
	public const string Joy1Axis3Negative = "Joy1Axis3Negative", Joy1Axis3Positive = "Joy1Axis3Positive";
	public const string Joy1Axis4Negative = "Joy1Axis4Negative", Joy1Axis4Positive = "Joy1Axis4Positive";
	public const string Joy1Axis5Negative = "Joy1Axis5Negative", Joy1Axis5Positive = "Joy1Axis5Positive";
	public const string Joy1Axis6Negative = "Joy1Axis6Negative", Joy1Axis6Positive = "Joy1Axis6Positive";
	public const string Joy1Axis7Positive = "Joy1Axis7Positive", Joy1Axis8Positive = "Joy1Axis8Positive";
	public const string Joystick1Button0 = "Joystick1Button0", Joystick1Button1 = "Joystick1Button1", Joystick1Button2 = "Joystick1Button2";
	public const string Joystick1Button3 = "Joystick1Button3", Joystick1Button4 = "Joystick1Button4", Joystick1Button5 = "Joystick1Button5";
	public const string Joystick1Button6 = "Joystick1Button6", Joystick1Button7 = "Joystick1Button7", Joystick1Button8 = "Joystick1Button8";
	public const string Joystick1Button9 = "Joystick1Button9", Joystick1Button10 = "Joystick1Button10", Joystick1Button11 = "Joystick1Button11";
	public const string Joystick1Button12 = "Joystick1Button12", Joystick1Button13 = "Joystick1Button13", Joystick1Button14 = "Joystick1Button14";
	public const string Joystick1Button15 = "Joystick1Button15";
}
