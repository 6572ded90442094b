// Stands in for NGUI's UIScrollBar (a third-party UI asset): a scroll bar that keeps its value.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public float scrollValue;
}
