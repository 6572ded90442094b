// Stands in for NativeDialogs (a third-party plugin for the phone's own dialogs): prints the message
// and answers with the first button.
using System;
using UnityEngine;

public class NativeDialogs
{
	public static readonly NativeDialogs Instance = new NativeDialogs();

	public virtual void ShowMessageBox(string title, string message, string[] buttons, Action<string> onButtonClick)
	{
		Debug.Log(title + ": " + message);
		if (onButtonClick != null) onButtonClick(buttons[0]);
	}
}
