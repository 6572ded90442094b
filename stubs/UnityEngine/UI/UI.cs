// Stands in for the Unity engine: the UnityEngine.UI widgets. Nothing is drawn; each keeps its values.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}

	public class ToggleGroup : MonoBehaviour { }

	public class Toggle : MonoBehaviour
	{
		public ToggleGroup group;
		public bool isOn;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1f;
	}

	public class RawImage : MonoBehaviour
	{
		public Texture texture;
	}
}
