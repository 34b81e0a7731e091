// Stand-in for NGUI's scroll view, wrap content and event listener: the members the hall calls.
using UnityEngine;

/// <summary>A scroll view; ResetPosition moves the view back to where the scene placed it.</summary>
public class UIScrollView : MonoBehaviour
{
	Vector3 start;
	void Awake() { start = transform.localPosition; }
	public void ResetPosition() { transform.localPosition = start; }
}

/// <summary>Lays its active children out in a row, itemSize apart, in child order.</summary>
public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 900;
	public void SortBasedOnScrollMovement()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) t.localPosition = new Vector3(n++ * itemSize, 0f, 0f);
		}
	}
}

/// <summary>Click delegate on a widget's object; the host's click calls onClick with that object.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
}
