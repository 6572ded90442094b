// Stands in for NGUI's UISlicedSprite (a third-party UI asset): a sprite that keeps its tint.
using UnityEngine;

public class UISlicedSprite : MonoBehaviour
{
	public Color color = Color.white;
}
