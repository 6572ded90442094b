// Stands in for NGUI's UICamera (a third-party UI asset): the input it takes.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
}
