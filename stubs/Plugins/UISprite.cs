// Stands in for NGUI's UISprite (a third-party UI asset): a sprite that keeps its fill and tint.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public float fillAmount = 1f;
	public string spriteName = "";
	public Color color = Color.white;
}
