// Stand-in for the NGUI plug-in: widgets as MonoBehaviours holding their values (texts and values never null).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public Type type = Type.Simple;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	string sprite = "";
	public string spriteName { get { return sprite; } set { sprite = value ?? ""; } }
	/// <summary>Resizes to the sprite's native size; placeholder art is 1×1 scaled by the transform, so nothing changes.</summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	string label = "";
	public string text { get { return label; } set { label = value ?? ""; } }
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
}

/// <summary>A text box; its label, when it has one, shows what is typed.</summary>
public class UIInput : MonoBehaviour
{
	string input = "";
	/// <summary>The label that shows what is typed (NGUI keeps it in step with value).</summary>
	public UILabel label;
	public string value { get { return input; } set { input = value ?? ""; if (label != null) label.text = input; } }
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIAtlas : MonoBehaviour { }

/// <summary>A button; its normal sprite is shown at once by the sprite on the same object (the tween target).</summary>
public class UIButton : MonoBehaviour
{
	string normal = "";
	public bool isEnabled = true;
	public string normalSprite
	{
		get { return normal; }
		set
		{
			normal = value ?? "";
			UISprite s = GetComponent<UISprite>();
			if (s != null && value != null) s.spriteName = value;
		}
	}
}

/// <summary>NGUI's event camera: Raycast answers for the widget the host reports under a screen point.</summary>
public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;
	/// <summary>Host side: the widget under a screen point, or null.</summary>
	public static System.Func<Vector3, GameObject> widgetAt;
	public static bool Raycast(Vector3 inPos)
	{
		GameObject go = widgetAt == null ? null : widgetAt(inPos);
		if (go == null) return false;
		Collider c = go.GetComponent<Collider>() ?? go.AddComponent<Collider>();
		lastHit = new RaycastHit { collider = c, point = inPos };
		return true;
	}
}
