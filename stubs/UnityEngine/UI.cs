// Stand-in for the Unity engine's UI widgets: they draw nothing and only hold what they show.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
	}
}
