/*
 * Defines per-platform control bindings through cInput when the component starts. Desktop gets
 * keyboard and mouse plus joystick look axes, while Android and iPhone get joystick buttons and
 * axes. Start launches the binding coroutine. If PlayerPrefs has no flag recorded yet, it resets
 * the inputs once and then stores the flag so later launches skip the reset. Exactly one platform
 * branch runs, since desktop means neither Android nor iPhone.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class lordevan_cinput : MonoBehaviour {
	[NonSerialized]
	public static bool input_iko;
	public virtual IEnumerator  Start (){
		input_iko = false;
		Debug.Log ("lordevan cinput");
		// StartCoroutine runs set_init_bindings up to its first yield straight away, so desktop
		// and Android bindings are in place before this call returns.
		StartCoroutine (set_init_bindings ());
		yield return null;

		// GetInt returns 0 when the key is absent, so the reset runs on a fresh install and not
		// again once the flag below holds 1.
		if (PlayerPrefs.GetInt ("input_iko11", 0) == 0) {
			yield return null;
			cInput.ResetInputs2 ();
			yield return null;
			PlayerPrefs.SetInt ("input_iko11", 1);
		} 
	}
	public virtual IEnumerator  set_init_bindings (){
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
			cInput.SetKey ("Pause", "E");
			cInput.SetKey ("Forward", "W");
			cInput.SetKey ("Back", "S");
			cInput.SetKey ("Left", "A");
			cInput.SetKey ("Right", "D");
			cInput.SetKey ("Jump", Keys.Space);
			// The second key argument gives the action an alternate binding, here C or left shift.
			cInput.SetKey ("Crouch", "C", Keys.LeftShift);
			cInput.SetKey ("Shoot", "Mouse0");
			cInput.SetKey ("Zoom", "Mouse1");
			cInput.SetKey ("Reload", "R");
			cInput.SetKey ("NextSlot", "Mouse Wheel Down");
			cInput.SetKey ("PreviousSlot", "Mouse Wheel Up");
			cInput.SetKey ("LookU", Keys.Joy1Axis5Negative, Keys.UpArrow);
			cInput.SetKey ("LookD", Keys.Joy1Axis5Positive, Keys.DownArrow);
			cInput.SetKey ("LookL", Keys.Joy1Axis4Negative, "LeftArrow");
			cInput.SetKey ("LookR", Keys.Joy1Axis4Positive, Keys.RightArrow);
		
			// Each axis is built from two look actions defined above, the first as its negative
			// direction and the second as positive, so these calls must follow the SetKey calls.
			cInput.SetAxis ("LookH", "LookL", "LookR");
			cInput.SetAxis ("LookV", "LookD", "LookU");
		
			cInput.ForbidKey ("Quote");
		}

		if (Application.platform == RuntimePlatform.Android) {
			Debug.Log ("lordevan cinput android");
			cInput.SetKey ("Pause", Keys.Joystick1Button10);
			cInput.SetKey ("Forward", Keys.Joy1Axis2Negative, Keys.Joy1Axis6Negative);
			cInput.SetKey ("Back", Keys.Joy1Axis2Positive, Keys.Joy1Axis6Positive);
			cInput.SetKey ("Left", Keys.Joy1Axis1Negative, Keys.Joy1Axis5Negative);
			cInput.SetKey ("Right", Keys.Joy1Axis1Positive, Keys.Joy1Axis5Positive);
			cInput.SetKey ("Jump", Keys.Joystick1Button0, string.Empty);
			cInput.SetKey ("Crouch", Keys.Joystick1Button1, string.Empty);
			cInput.SetKey ("Shoot", Keys.Joy1Axis8Positive, string.Empty);
			cInput.SetKey ("Zoom", Keys.Joy1Axis7Positive, string.Empty);
			cInput.SetKey ("Reload", Keys.Joystick1Button4, string.Empty);
			cInput.SetKey ("NextSlot", Keys.Joystick1Button3, string.Empty);
			cInput.SetKey ("PreviousSlot", Keys.Joystick1Button2, string.Empty);
			cInput.SetKey ("LookU", Keys.Joy1Axis4Negative);
			cInput.SetKey ("LookD", Keys.Joy1Axis4Positive);
			cInput.SetKey ("LookL", Keys.Joy1Axis3Negative);
			cInput.SetKey ("LookR", Keys.Joy1Axis3Positive);
			
			cInput.SetAxis ("LookH", "LookL", "LookR");
			cInput.SetAxis ("LookV", "LookD", "LookU");
			// Forbids Mouse0 on mobile, the button desktop uses for Shoot.
			cInput.ForbidKey ("Mouse0");
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// Only this branch waits a frame, so iPhone bindings are applied one frame after Start
			// launched the coroutine.
			yield return null;
			Debug.Log ("lordevan cinput iPhone");
			cInput.SetKey ("Pause", Keys.Joystick1Button0);
			cInput.SetKey ("Forward", Keys.Joy1Axis2Negative, Keys.Joystick1Button4);
			cInput.SetKey ("Back", Keys.Joy1Axis2Positive, Keys.Joystick1Button6);
			cInput.SetKey ("Left", Keys.Joy1Axis1Negative, Keys.Joystick1Button7);
			cInput.SetKey ("Right", Keys.Joy1Axis1Positive, Keys.Joystick1Button5);
			cInput.SetKey ("Jump", Keys.Joystick1Button14, string.Empty);
			cInput.SetKey ("Crouch", Keys.Joystick1Button13, string.Empty);
			cInput.SetKey ("Shoot", Keys.Joystick1Button9, Keys.Joystick1Button11);
			cInput.SetKey ("Zoom", Keys.Joystick1Button10, string.Empty);
			cInput.SetKey ("Reload", Keys.Joystick1Button8, string.Empty);
			cInput.SetKey ("NextSlot", Keys.Joystick1Button12, string.Empty);
			cInput.SetKey ("PreviousSlot", Keys.Joystick1Button15, string.Empty);
			cInput.SetKey ("LookU", Keys.Joy1Axis4Negative);
			cInput.SetKey ("LookD", Keys.Joy1Axis4Positive);
			cInput.SetKey ("LookL", Keys.Joy1Axis3Negative);
			cInput.SetKey ("LookR", Keys.Joy1Axis3Positive);

			cInput.SetAxis ("LookH", "LookL", "LookR");
			cInput.SetAxis ("LookV", "LookD", "LookU");
			cInput.ForbidKey ("Mouse0");
		}
	}
}
