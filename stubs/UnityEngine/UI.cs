// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems), RectTransform and the web request class.
// UI elements keep their values; their events can be invoked by the host. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// UI controls keep their values and raise their UnityEvents only from setters or a host's
	/// Invoke, since no input, layout or drawing runs. Invoke copies the listener list first, so a
	/// listener added during a call runs from the next call on.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		/// <summary>
		/// Here anchoredPosition is just the x and y of localPosition; Unity measures it from the
		/// anchors, so the two can differ there.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
		/// <summary>
		/// rect comes from sizeDelta and pivot alone. Unity also adds the parent's size times the
		/// anchor spread, so stretched anchors give a larger rect there. The default 100x100 with
		/// pivot 0.5 gives a rect starting at (-50, -50).
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
		internal void CopyRect(RectTransform o) { sizeDelta = o.sizeDelta; anchorMin = o.anchorMin; anchorMax = o.anchorMax; pivot = o.pivot; offsetMin = o.offsetMin; offsetMax = o.offsetMax; }
	}

	public class Canvas : Behaviour
	{
		public string sortingLayerName { get; set; }
		public int sortingOrder { get; set; }
	}
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class Font : Object { }
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action a) => listeners.Add(a);
		public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
	}
	public class UnityEvent<T>
	{
		readonly List<Action<T>> listeners = new List<Action<T>>();
		public void AddListener(Action<T> a) => listeners.Add(a);
		public void Invoke(T v) { foreach (Action<T> a in listeners.ToArray()) a(v); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public Material material { get; set; }
		public RectTransform rectTransform => transform as RectTransform ?? (RectTransform)gameObject.AddComponent(typeof(RectTransform));
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite { get; set; }
		public Type type { get; set; }
	}

	public class RawImage : Graphic { public Texture texture { get; set; } }

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public virtual void Select() { }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		float current;
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1;
		public bool wholeNumbers { get; set; }
		public SliderEvent onValueChanged { get; } = new SliderEvent();
		public float value
		{
			get => current;
			set
			{
				float v = Mathf.Clamp(value, Math.Min(minValue, maxValue), Math.Max(minValue, maxValue));
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		bool on;
		public ToggleEvent onValueChanged { get; } = new ToggleEvent();
		public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
		public void SetIsOnWithoutNotify(bool v) => on = v;
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		string current = "";
		public string text { get => current; set { current = value ?? ""; onValueChanged.Invoke(current); } }
		public Graphic placeholder { get; set; }
		public bool isFocused { get; private set; }
		public SubmitEvent onEndEdit { get; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();
		public void SetTextWithoutNotify(string v) => current = v ?? "";
		public override void Select() => isFocused = true;
		public void ActivateInputField() => isFocused = true;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
		public TextAnchor childAlignment { get; set; }
	}

	public class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childControlWidth { get; set; }
		public bool childControlHeight { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
	}
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public Vector2 spacing { get; set; }
		public Constraint constraint { get; set; }
		public int constraintCount { get; set; } = 2;
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		void Awake() => current = this;
	}

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public InputButton button { get; set; }
		public Vector2 position { get; set; }
		public GameObject pointerEnter { get; set; }
		public PointerEventData(EventSystem eventSystem) { }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }

	/// <summary>Reads the mouse from Input; an input module may override it.</summary>
	public class BaseInput : UIBehaviour
	{
		public virtual Vector2 mousePosition => Input.mousePosition;
		public virtual Vector2 mouseScrollDelta => Input.mouseScrollDelta;
		public virtual bool GetMouseButtonDown(int b) => Input.GetMouseButtonDown(b);
		public virtual bool GetMouseButtonUp(int b) => Input.GetMouseButtonUp(b);
		public virtual bool GetMouseButton(int b) => Input.GetMouseButton(b);
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		BaseInput inputValue;
		public BaseInput input => inputOverride != null ? inputOverride : inputValue ?? (inputValue = GetComponent<BaseInput>() ?? gameObject.AddComponent<BaseInput>());
		public BaseInput inputOverride { get; set; }
		protected virtual void Start() { }
	}

	public class PointerInputModule : BaseInputModule { }
	public class StandaloneInputModule : PointerInputModule { }
}

namespace UnityEngine.Networking
{
	public class UploadHandler : IDisposable { public void Dispose() { } }
	public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { } }
	public class DownloadHandler : IDisposable
	{
		public string text => "";
		public byte[] data => new byte[0];
		public void Dispose() { }
	}
	public class DownloadHandlerBuffer : DownloadHandler { }
	public class UnityWebRequestAsyncOperation : YieldInstruction { }

	/// <summary>There is no network here: every request fails to connect.</summary>
	public class UnityWebRequest : IDisposable
	{
		public string url { get; set; }
		public string method { get; set; } = "GET";
		public UploadHandler uploadHandler { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError => false;
		public string error { get; private set; }
		public UnityWebRequest(string url) { this.url = url; }
		public void SetRequestHeader(string name, string value) { }
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			// The failure is set the moment the request is sent, before any yield, and
			// downloadHandler only ever gives empty text and data. In Unity the error appears when
			// the request completes.
			isNetworkError = true;
			error = "Cannot connect to destination host";
			return new UnityWebRequestAsyncOperation();
		}
		public void Dispose() { }
	}
}

namespace UnityEngine.Tilemaps
{
	public class Tilemap : Component { }
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}
