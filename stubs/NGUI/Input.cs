// Stand-in for NGUI's input side: UICamera (touch state) and UIEventListener (per-object
// delegates). NGUI raycasts touches itself; here the host and tests send the events through the
// static helpers UIEventListener.Click / Press / Drag / DoubleClick, which act only on an object
// active in the hierarchy, set UICamera.current and lastTouchPosition as NGUI would, and call
// the object's delegates. A click also flips a UIToggle on the object (firing its onChange).
using UnityEngine;

public class UICamera : MonoBehaviour {
	public static UICamera current;
	public static Vector2 lastTouchPosition;

	public bool allowMultiTouch = true;

	public Camera cachedCamera {
		get { return GetComponent<Camera>(); }
	}
}

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;
	public VoidDelegate onDoubleClick;

	public static UIEventListener Get(GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	// Touch at the object's centre, then release: onClick.
	public static void Click(GameObject go) {
		if (!Touch(go, true)) return;
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (toggle != null && toggle.enabled) toggle.value = !toggle.value;
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l != null && l.onClick != null) l.onClick(go);
	}

	// Pressing down touches the object's centre; releasing keeps the last touch position.
	public static void Press(GameObject go, bool isPressed) {
		if (!Touch(go, isPressed)) return;
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l != null && l.onPress != null) l.onPress(go, isPressed);
	}

	// Moves the touch by delta (screen pixels) from where it is.
	public static void Drag(GameObject go, Vector2 delta) {
		if (!Touch(go, false)) return;
		UICamera.lastTouchPosition += delta;
		// A slider follows the drag along its bar, 100 pixels long here.
		UISlider slider = go.GetComponent<UISlider>();
		if (slider != null) slider.value += delta.x / 100f;
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l != null && l.onDrag != null) l.onDrag(go, delta);
	}

	public static void DoubleClick(GameObject go) {
		if (!Touch(go, true)) return;
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l != null && l.onDoubleClick != null) l.onDoubleClick(go);
	}

	// The UICamera above the object (NGUI keeps widgets under their camera), else any in the scene.
	static bool Touch(GameObject go, bool atObject) {
		if (go == null || !go.activeInHierarchy) return false;
		UICamera cam = NGUITools.FindInParents<UICamera>(go);
		if (cam == null) cam = FindObjectOfType<UICamera>();
		UICamera.current = cam;
		if (atObject && cam != null) {
			UICamera.lastTouchPosition = cam.cachedCamera.WorldToScreenPoint(go.transform.position);
		}
		return true;
	}
}
