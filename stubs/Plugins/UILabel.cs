// Stands in for NGUI's UILabel (a third-party UI asset): a label that keeps its text and colour.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}
