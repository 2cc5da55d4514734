// Stand-in for Unity's UI (uGUI): components keep their state for the game's logic; nothing is drawn and there is no
// layout engine. Text works out its preferred size from its characters.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool overrideSorting;
		public float scaleFactor = 1;
	}
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}
	/// <summary>
	/// SetAlpha does nothing here.
	/// </summary>
	public class CanvasRenderer : Component { public void SetAlpha(float a) { } }
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;
		public RectTransform rectTransform => transform as RectTransform;
		public Canvas canvas => GetComponentInParent<Canvas>();
		public virtual void SetAllDirty() { }
		public void RegisterDirtyLayoutCallback(UnityAction action) { }
		public void UnregisterDirtyLayoutCallback(UnityAction action) { }
		public void RegisterDirtyMaterialCallback(UnityAction action) { }
		public void UnregisterDirtyMaterialCallback(UnityAction action) { }
		public void RegisterDirtyVerticesCallback(UnityAction action) { }
		public void UnregisterDirtyVerticesCallback(UnityAction action) { }
		public virtual void SetVerticesDirty() { }
		/// <summary>
		/// This sets color's alpha at once and ignores duration and ignoreTimeScale. Unity instead
		/// fades the CanvasRenderer's alpha over time and leaves color unchanged.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
	}
	public abstract class MaskableGraphic : Graphic { public bool maskable = true; }
}

namespace UnityEngine.UI
{
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public UnityEngine.FontStyle fontStyle;
		public TextAnchor alignment;
		public float lineSpacing = 1;
		public bool supportRichText = true, resizeTextForBestFit, alignByGeometry;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
		string[] Lines => (text ?? "").Split('\n');
		/// <summary>
		/// Rich-text tags and spaces count like any other character.
		/// </summary>
		static float Width(string line) => line.Sum(ch => ch < 0x2E80 ? 0.55f : 1f);
		/// <summary>Half a font size for a narrow character, a whole one for a wide one.</summary>
		public float preferredWidth => Lines.Max(Width) * fontSize;
		public float preferredHeight
		{
			get
			{
				var w = rectTransform != null && horizontalOverflow == HorizontalWrapMode.Wrap ? rectTransform.sizeDelta.x : 0;
				var rows = Lines.Sum(l => w > 0 ? Mathf.Max(1, Mathf.CeilToInt(Width(l) * fontSize / w)) : 1);
				return rows * fontSize * lineSpacing;
			}
		}
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		public Sprite overrideSprite { get => sprite; set => sprite = value; }
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1;
		public int fillOrigin;
		public bool fillClockwise = true, preserveAspect, fillCenter = true;
		public void SetNativeSize() { if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size; }
	}

	public class RawImage : MaskableGraphic { public Texture texture; public Rect uvRect = new Rect(0, 0, 1, 1); }
	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
	public class RectMask2D : UIBehaviour { }
	public class GraphicRaycaster : EventSystems.BaseRaycaster { public bool ignoreReversedGraphics = true; }
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public ScaleMode uiScaleMode;
		public Vector2 referenceResolution = new Vector2(1080, 1920);
		public float matchWidthOrHeight;
	}

	public abstract class BaseMeshEffect : UIBehaviour { protected Graphic graphic => GetComponent<Graphic>(); }
	public class Shadow : BaseMeshEffect { public Color effectColor = new Color(0, 0, 0, 0.5f); public Vector2 effectDistance = new Vector2(1, -1); }
	public class Outline : Shadow { }

	public abstract class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); public TextAnchor childAlignment; }
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; public bool childForceExpandWidth = true, childForceExpandHeight = true, childControlWidth, childControlHeight; }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize = new Vector2(100, 100), spacing; }
	public class ContentSizeFitter : UIBehaviour { }
	public class LayoutElement : UIBehaviour { public bool ignoreLayout; public float preferredWidth = -1, preferredHeight = -1; }
	public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { } public static void MarkLayoutForRebuild(RectTransform rect) { } }

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		public bool interactable = true;
		Graphic _TargetGraphic;
		/// <summary>As the editor sets it when a selectable is added: the graphic on the same object, unless another is given.</summary>
		public Graphic targetGraphic { get => _TargetGraphic != null ? _TargetGraphic : GetComponent<Graphic>(); set => _TargetGraphic = value; }
		public Transition transition = Transition.ColorTint;
		public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			foreach (var g in GetComponentsInParent<CanvasGroup>()) { if (!g.interactable) return false; if (g.ignoreParentGroups) break; }
			return true;
		}
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
		public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
		public virtual void OnSubmit(BaseEventData eventData) => Press();
	}

	public class ToggleGroup : UIBehaviour { public bool allowSwitchOff; }
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		/// <summary>
		/// The group is only stored: turning this toggle on leaves the other toggles in the group
		/// as they are, where Unity turns them off.
		/// </summary>
		public ToggleGroup group;
		public Graphic graphic;
		bool _IsOn;
		public bool isOn { get => _IsOn; set { if (_IsOn == value) return; _IsOn = value; onValueChanged.Invoke(value); } }
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public RectTransform fillRect, handleRect;
		public float minValue, maxValue = 1;
		public bool wholeNumbers;
		float _Value;
		public float value
		{
			get => wholeNumbers ? Mathf.Round(_Value) : _Value;
			set { var v = Mathf.Clamp(value, minValue, maxValue); if (wholeNumbers) v = Mathf.Round(v); if (_Value == v) return; _Value = v; onValueChanged.Invoke(v); }
		}
		public float normalizedValue { get => Mathf.Approximately(minValue, maxValue) ? 0 : Mathf.InverseLerp(minValue, maxValue, value); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
		public void SetValueWithoutNotify(float v) => _Value = Mathf.Clamp(v, minValue, maxValue);
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		public float size = 0.2f;
		float _Value;
		public float value { get => _Value; set { var v = Mathf.Clamp01(value); if (_Value == v) return; _Value = v; onValueChanged.Invoke(v); } }
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true;
		public Vector2 velocity;
		Vector2 _Pos = new Vector2(0, 1);
		/// <summary>
		/// Setting the position only raises onValueChanged, whereas Unity also moves content.
		/// </summary>
		public Vector2 normalizedPosition { get => _Pos; set { if (_Pos == value) return; _Pos = value; onValueChanged.Invoke(value); } }
		public float verticalNormalizedPosition { get => _Pos.y; set => normalizedPosition = new Vector2(_Pos.x, value); }
		public float horizontalNormalizedPosition { get => _Pos.x; set => normalizedPosition = new Vector2(value, _Pos.y); }
		public void StopMovement() => velocity = Vector2.zero;
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public Text textComponent;
		public int characterLimit;
		string _Text = "";
		public string text { get => _Text; set { if (_Text == value) return; _Text = value ?? ""; onValueChanged.Invoke(_Text); } }
	}
}

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal => left + right;
		public int vertical => top + bottom;
	}
}
