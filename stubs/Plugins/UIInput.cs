// Stands in for NGUI's UIInput (a third-party UI asset): a text field that keeps its text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string text = "";
}
