// Stand-in for NGUI's widgets and containers: the members the game reads and writes, with the
// onChange lists of sliders and toggles fired when their value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;

	public float alpha {
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget {
	public string text;
}

public class UISprite : UIWidget {
}

public class UIProgressBar : MonoBehaviour {
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	// Kept in 0..1; a change runs the onChange list.
	public float value {
		get { return mValue; }
		set {
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar {
}

public class UIToggle : MonoBehaviour {
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	public bool value {
		get { return mValue; }
		set {
			if (value == mValue) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIButton : MonoBehaviour {
}

// Lays out its active children in child order, in one row cellWidth apart.
public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;

	public void Reposition() {
		int i = 0;
		foreach (Transform child in transform) {
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(i * cellWidth, 0f, child.localPosition.z);
			i++;
		}
	}
}

public class UIPanel : MonoBehaviour {
}

public class UIRoot : MonoBehaviour {
	public int manualHeight = 720;
}
