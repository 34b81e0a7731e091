using UnityEngine;

public class DonnotDel : UnityEngine.MonoBehaviour {
	public GameObject netGameObject;
	GameObject clone;
	// Use this for initialization
	public static bool startOnce = false;
	/// <summary>
	/// Creates the network object from the prefab and keeps it across scene loads.
	/// </summary>
	void Start () {
		if(!startOnce)
		{
			clone = Instantiate(netGameObject) as GameObject;
		}
		DontDestroyOnLoad (clone);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
