/*
 * Each object is a new GameObject with a RectTransform, parented to a given rect; AddChild makes
 * one that fills its parent, and each Add method then adds its components and may change anchors
 * or size. The window's base object fills its parent too, and items go under baseTran or any rect
 * an earlier Add returned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
	/// <summary>
	/// Builds a window of plain UI objects in code: the window's base object under its parent, and
	/// the texts, buttons, toggles and input fields placed in it. Buttons and toggles are named after
	/// their labels.
	/// </summary>
	public class CanvasConstructor
	{
		/// <summary>
		/// Passed to a toggle's change callback so it can alter that toggle's label.
		/// </summary>
		public class ChangeToggle
		{
			public Text label;
		}

		public readonly GameObject baseObject;
		public readonly RectTransform baseTran;

		public CanvasConstructor(string name, RectTransform parent)
		{
			// Anchors 0 to 1 with zero offset and size stretch the base object over its parent.
			baseObject = AddObject(name, parent, out baseTran, new Vector4(0f, 0f, 1f, 1f), new Rect(0f, 0f, 0f, 0f), 0.5f);
		}

		public static Canvas CreateCanvas(string name, RenderMode mode, out RectTransform rect)
		{
			GameObject canvasObject = new GameObject(name, typeof(RectTransform));
			rect = canvasObject.GetComponent<RectTransform>();
			Canvas canvas = canvasObject.AddComponent<Canvas>();
			canvas.renderMode = mode;
			return canvas;
		}

		/// <summary>
		/// anchors holds the min in x,y and the max in z,w; position gives the anchored position in
		/// x,y and the size delta in width,height; the pivot's x is always 0.5.
		/// </summary>
		public static GameObject AddObject(string name, RectTransform parent, out RectTransform rect, Vector4 anchors, Rect position, float pivot)
		{
			GameObject obj = new GameObject(name, typeof(RectTransform));
			rect = obj.GetComponent<RectTransform>();
			// false keeps local values, so the settings below are relative to the parent.
			rect.SetParent(parent, false);
			rect.anchorMin = new Vector2(anchors.x, anchors.y);
			rect.anchorMax = new Vector2(anchors.z, anchors.w);
			rect.anchoredPosition = new Vector2(position.x, position.y);
			rect.sizeDelta = new Vector2(position.width, position.height);
			rect.pivot = new Vector2(0.5f, pivot);
			return obj;
		}

		static RectTransform AddChild(string name, RectTransform parent)
		{
			RectTransform rect;
			AddObject(name, parent, out rect, new Vector4(0f, 0f, 1f, 1f), new Rect(0f, 0f, 0f, 0f), 0.5f);
			return rect;
		}

		public Text AddText(RectTransform parent, Vector2 anchorMin, Vector2 anchorMax, float height)
		{
			RectTransform rect = AddChild("Text", parent);
			rect.anchorMin = anchorMin;
			rect.anchorMax = anchorMax;
			// Height 0 under full anchors fills the parent; with equal y anchors the height is the
			// text's own height.
			rect.sizeDelta = new Vector2(0f, height);
			return rect.gameObject.AddComponent<Text>();
		}

		public InputField AddInputField(RectTransform parent)
		{
			RectTransform rect = AddChild("InputField", parent);
			rect.gameObject.AddComponent<Image>();
			return rect.gameObject.AddComponent<InputField>();
		}

		public Button AddButton(RectTransform parent, string label, Action onClick)
		{
			RectTransform rect = AddChild(label, parent);
			rect.gameObject.AddComponent<Image>();
			Button button = rect.gameObject.AddComponent<Button>();
			// Wrapped because the onClick event takes a UnityAction, not an Action.
			button.onClick.AddListener(() => onClick());
			AddText(rect, Vector2.zero, Vector2.one, 0f).text = label;
			return button;
		}

		public Toggle AddToggle(RectTransform parent, string label, bool isOn, Action<ChangeToggle, bool> onChange = null)
		{
			RectTransform rect = AddChild(label, parent);
			ChangeToggle change = new ChangeToggle();
			Toggle toggle = rect.gameObject.AddComponent<Toggle>();
			// Set before the listener is added, so the starting value does not call onChange.
			toggle.isOn = isOn;
			change.label = AddText(rect, Vector2.zero, Vector2.one, 0f);
			change.label.text = label;
			if (onChange != null)
				toggle.onValueChanged.AddListener(value => onChange(change, value));
			return toggle;
		}

		/// <summary>
		/// A scrolling view: bg is its frame, the returned rect its content of the given height.
		/// </summary>
		public RectTransform AddRectView(RectTransform parent, float height, out RectTransform bg)
		{
			bg = AddChild("Scroll View", parent);
			bg.gameObject.AddComponent<Image>();
			RectTransform content = AddChild("Content", bg);
			// Min (0,1) with AddChild's max (1,1) keeps full width and pins the content to the
			// top, where the top pivot makes the height grow downward.
			content.anchorMin = Vector2.up;
			content.pivot = new Vector2(0.5f, 1f);
			content.sizeDelta = new Vector2(0f, height);
			return content;
		}

		public RectTransform AddVertical(RectTransform parent)
		{
			RectTransform rect = AddChild("Vertical", parent);
			rect.gameObject.AddComponent<VerticalLayoutGroup>();
			return rect;
		}

		public RectTransform AddHorizontal(RectTransform parent)
		{
			RectTransform rect = AddChild("Horizontal", parent);
			rect.gameObject.AddComponent<HorizontalLayoutGroup>();
			return rect;
		}
	}
}
