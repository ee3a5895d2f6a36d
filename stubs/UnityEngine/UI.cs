// Stand-in for the Unity engine's UI: components that keep what they would show; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public float fillAmount = 1f;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent ();
	}

	public class Toggle : Behaviour
	{
		bool on;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool> ();

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on != value)
				{
					on = value;
					onValueChanged.Invoke (value);
				}
			}
		}
	}

	/// <summary>
	/// The body is empty, so children are never arranged, whereas Unity's VerticalLayoutGroup
	/// stacks its children in a column.
	/// </summary>
	public class VerticalLayoutGroup : Behaviour
	{
	}

	public class ContentSizeFitter : Behaviour
	{
	}

	public class ToggleGroup : Behaviour
	{
	}
}
