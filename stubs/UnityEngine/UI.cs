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
	public class Image : Graphic { }
}

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		void OnEnable() { current = this; }
		// Le nouvel objet choisi reçoit OnSelect, comme dans Unity.
		public void SetSelectedGameObject(GameObject selected) {
			if (selected == currentSelectedGameObject) return;
			currentSelectedGameObject = selected;
			if (selected != null) foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>()) h.OnSelect(new BaseEventData());
		}
	}
	public class BaseEventData { }
	public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
}
