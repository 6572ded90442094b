// Stands in for NGUI's UITextList (a third-party UI asset): the lines added, shown in its label.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public List<string> lines = new List<string>();

	public virtual void Add(string text)
	{
		lines.Add(text);
		if (textLabel) textLabel.text = string.Join("\n", lines);
	}

	public virtual void Clear()
	{
		lines.Clear();
		if (textLabel) textLabel.text = "";
	}
}
