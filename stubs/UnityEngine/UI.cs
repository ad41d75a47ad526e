// Stand-in for the Unity engine: the UI parts the scripts touch (Canvas, CanvasGroup, Text, Image, EventSystem).
namespace UnityEngine {
	public class Canvas : Behaviour { }
	public class CanvasGroup : Component {
		public float alpha = 1f;
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}
	public class Text : Graphic {
		public string text = "";
	}
	public class Image : Graphic {
		public Sprite sprite;
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : Behaviour {
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		void OnEnable() { current = this; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
}
