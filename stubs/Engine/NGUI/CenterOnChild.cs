// Stand-in for NGUI's centre-on-child: the scroll view it sits in moves with its scroll bar, so the bar's value picks the centred child.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	/// <summary>The scroll bar of the scroll view the children sit in (0 = first child centred, 1 = last).</summary>
	public UIScrollBar scrollBar;

	/// <summary>The active child nearest the view's centre for the bar's value, or null without children.</summary>
	public GameObject centeredObject
	{
		get
		{
			System.Collections.Generic.List<GameObject> children = new System.Collections.Generic.List<GameObject>();
			foreach (Transform t in transform.children) if (t.gameObject.activeSelf) children.Add(t.gameObject);
			if (children.Count == 0) return null;
			float value = scrollBar != null ? scrollBar.value : 0;
			return children[Mathf.RoundToInt(value * (children.Count - 1))];
		}
	}
}
