using UnityEngine;

/// <summary>
/// buttonId is set in the editor for each button so other scripts can tell buttons apart; this
/// class has no logic.
/// </summary>
public class defineId : MonoBehaviour {

	public int buttonId;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
