// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and the pointer events
// (UnityEngine.EventSystems): the controls keep what the scripts set and fire their events; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
				call(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position { get; set; }
	}

	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;

		public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
	}

	public class Image : Graphic
	{
		public enum Type
		{
			Simple,
			Sliced
		}

		public Sprite sprite { get; set; }

		public Type type { get; set; }

		public float fillAmount { get; set; } = 1f;

		public void SetNativeSize()
		{
			if (sprite == null)
				return;
			RectTransform rectTransform = GetComponent<RectTransform>();
			rectTransform.offsetMax = new Vector2(sprite.rect.width / 2f, sprite.rect.height / 2f);
			rectTransform.offsetMin = new Vector2(-sprite.rect.width / 2f, -sprite.rect.height / 2f);
		}
	}

	public class Text : Graphic
	{
		public Font font { get; set; }

		public string text { get; set; } = "";

		public TextAnchor alignment { get; set; }

		public int fontSize { get; set; }

		public float lineSpacing { get; set; } = 1f;

		public bool supportRichText { get; set; } = true;
	}

	public class Outline : Behaviour
	{
		public Color effectColor { get; set; } = Color.black;
	}

	public class Mask : Behaviour
	{
		public bool showMaskGraphic { get; set; } = true;
	}

	public class Selectable : Behaviour
	{
		public Image image { get; set; }
	}

	public class Button : Selectable
	{
		public UnityEvent onClick { get; } = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		private bool on;

		public Graphic graphic { get; set; }

		public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

		public bool isOn
		{
			get { return on; }
			// Unlike Unity's Toggle, this does not show or hide the checkmark graphic.
			set
			{
				if (on == value)
					return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable
	{
		public enum ContentType
		{
			Standard,
			IntegerNumber
		}

		public ContentType contentType { get; set; }

		public int characterLimit { get; set; }

		public Text textComponent { get; set; }

		public Graphic placeholder { get; set; }

		public UnityEvent<string> onValueChanged { get; } = new UnityEvent<string>();

		// Keys typed on the device's keyboard.
		internal void Type(string keys)
		{
			// For IntegerNumber only digits pass, so a minus sign is dropped, whereas Unity
			// accepts one at the start.
			string text = textComponent.text + new string(keys.Where(c => contentType != ContentType.IntegerNumber || char.IsDigit(c)).ToArray());
			if (characterLimit > 0 && text.Length > characterLimit)
				text = text.Substring(0, characterLimit);
			textComponent.text = text;
			if (placeholder != null)
				placeholder.enabled = text.Length == 0;
			onValueChanged.Invoke(text);
		}
	}

	public class Scrollbar : Selectable
	{
		public enum Direction
		{
			BottomToTop
		}

		public Direction direction { get; set; }

		public RectTransform handleRect { get; set; }
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content { get; set; }

		public bool horizontal { get; set; } = true;

		public bool vertical { get; set; } = true;

		public Scrollbar verticalScrollbar { get; set; }
	}
}
