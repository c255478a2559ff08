// Stand-in for Unity's UI and events (not Unity itself): the members the scripts and the host call.
using System;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		event UnityAction calls;

		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		float fill = 1;

		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
	}

	public class Text : Component
	{
		public string text = "";
	}

	public class Button : Component
	{
		public bool interactable = true;
		public readonly Events.UnityEvent onClick = new Events.UnityEvent();
	}
}
