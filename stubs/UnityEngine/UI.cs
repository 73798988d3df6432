// Stand-in for the Unity engine's RectTransform layout rules, RectTransformUtility (screen-space
// overlay canvas: world units are screen pixels), and the UnityEngine.UI, Events and EventSystems
// components that the game uses. Drawing is not done; the values set are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		internal Vector2 anchorMinValue = new Vector2(0.5f, 0.5f), anchorMaxValue = new Vector2(0.5f, 0.5f);
		internal Vector2 pivotValue = new Vector2(0.5f, 0.5f);
		internal Vector2 anchoredPositionValue, sizeDeltaValue = new Vector2(100, 100);
		internal float z;

		public Vector2 anchorMin { get { return anchorMinValue; } set { anchorMinValue = value; } }
		public Vector2 anchorMax { get { return anchorMaxValue; } set { anchorMaxValue = value; } }
		public Vector2 pivot { get { return pivotValue; } set { pivotValue = value; } }
		public Vector2 anchoredPosition { get { return anchoredPositionValue; } set { anchoredPositionValue = value; } }
		public Vector2 sizeDelta { get { return sizeDeltaValue; } set { sizeDeltaValue = value; } }

		Rect ParentRect { get { return parentTransform is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }

		public Rect rect
		{
			get
			{
				Rect pr = ParentRect;
				float w = pr.width * (anchorMax.x - anchorMin.x) + sizeDelta.x;
				float h = pr.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}

		/// <summary>The point in the parent's space that anchoredPosition is measured from.</summary>
		Vector2 AnchorReference
		{
			get
			{
				Rect pr = ParentRect;
				return new Vector2(pr.x + pr.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
					pr.y + pr.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
			}
		}

		public override Vector3 localPosition
		{
			get { Vector2 r = AnchorReference; return new Vector3(r.x + anchoredPosition.x, r.y + anchoredPosition.y, z); }
			set { Vector2 r = AnchorReference; anchoredPosition = new Vector2(value.x - r.x, value.y - r.y); z = value.z; }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
			set
			{
				Vector2 d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += new Vector2(d.x * (1 - pivot.x), d.y * (1 - pivot.y));
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
			set
			{
				Vector2 d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += new Vector2(d.x * pivot.x, d.y * pivot.y);
			}
		}

		/// <summary>Bottom left, top left, top right, bottom right, in world space.</summary>
		public void GetWorldCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = TransformPoint(new Vector3(r.x, r.y, 0));
			corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
			corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
			corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
		}
	}

	public static class RectTransformUtility
	{
		/// <summary>For an overlay canvas (camera null), screen points are world points.</summary>
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 local;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0) : cam.ScreenToWorldPoint(screenPoint);
			Vector3 local = rect.InverseTransformPoint(world);
			localPoint = new Vector2(local.x, local.y);
			// Always true in this stub; Unity returns false when the ray through the screen point
			// cannot meet the rectangle's plane, and with a camera it intersects that ray with the
			// plane instead of taking ScreenToWorldPoint.
			return true;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private UnityAction listeners;
		public void AddListener(UnityAction call) { listeners += call; }
		public void Invoke() { listeners?.Invoke(); }
	}

	public abstract class UnityEvent<T0>
	{
		private UnityAction<T0> listeners;
		public void AddListener(UnityAction<T0> call) { listeners += call; }
		public void Invoke(T0 arg0) { listeners?.Invoke(arg0); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		internal override bool NeedsRectTransform { get { return true; } }
		public Color color { get; set; } = new Color(1, 1, 1, 1);
		/// <summary>
		/// An unset material reads null in this stub, unlike Unity, which then returns the default
		/// UI material.
		/// </summary>
		public Material material { get; set; }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite { get; set; }
		float fill = 1f;
		/// <summary>Clamped to [0, 1] when set.</summary>
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public class Selectable : Behaviour
	{
		internal override bool NeedsRectTransform { get { return true; } }
		public Graphic targetGraphic { get; set; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		public class SliderEvent : UnityEvent<float> { }
		float current;
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public Direction direction { get; set; }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float value
		{
			get { return current; }
			set
			{
				float v = Math.Min(Math.Max(value, minValue), maxValue);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class ScrollRect : Behaviour
	{
		internal override bool NeedsRectTransform { get { return true; } }
		public RectTransform content { get; set; }

		Vector2 Hidden
		{
			get
			{
				Rect view = ((RectTransform)transform).rect, c = content.rect;
				return new Vector2(Math.Max(0f, c.width - view.width), Math.Max(0f, c.height - view.height));
			}
		}

		/// <summary>0 shows the content's left edge, 1 its right edge (content anchored at the view's left).</summary>
		public float horizontalNormalizedPosition
		{
			get { return Hidden.x <= 0 ? 0 : -content.anchoredPosition.x / Hidden.x; }
			set { content.anchoredPosition = new Vector2(-value * Hidden.x, content.anchoredPosition.y); }
		}

		/// <summary>1 shows the content's top, 0 its bottom (content anchored at the view's top).</summary>
		public float verticalNormalizedPosition
		{
			get { return Hidden.y <= 0 ? 1 : 1 - content.anchoredPosition.y / Hidden.y; }
			set { content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1 - value) * Hidden.y); }
		}
	}

	public class Mask : Behaviour
	{
		internal override bool NeedsRectTransform { get { return true; } }
	}

	public class Shadow : Behaviour
	{
		public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1, -1);
	}

	public class Outline : Shadow { }
}

namespace UnityEngine.EventSystems
{
	public class BaseInputModule : Behaviour { }
	public class StandaloneInputModule : BaseInputModule { }
	public class TouchInputModule : BaseInputModule { }

	public class EventSystem : Behaviour
	{
		static EventSystem currentSystem;
		/// <summary>
		/// Unity sets current when an EventSystem is enabled and never searches for one; this stub
		/// finds the first one lazily and caches it.
		/// </summary>
		public static EventSystem current { get { return currentSystem != null ? currentSystem : (currentSystem = Object.FindObjectOfType<EventSystem>()); } set { currentSystem = value; } }
		public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }
	}

	public class PointerEventData
	{
		/// <summary>
		/// The event system argument is dropped here; Unity keeps it on the event data.
		/// </summary>
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
