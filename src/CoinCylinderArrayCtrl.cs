/*
 * Places one coin-cylinder group per player over the UI camera, using the matching 3D positions
 * seen by the main camera. Awake publishes the singleton, loads the prefab from Resources if none
 * is assigned, and recycles any earlier groups. Delay2CreateCylinderArray then spawns the groups
 * through the Factory pool and keeps each group's CoinCylinderOnePlyCtrl for later calls.
 */
using UnityEngine;

public class CoinCylinderArrayCtrl : MonoBehaviour {
	public static CoinCylinderArrayCtrl Instance;
	
	/// <summary>
	/// Holds at most 10 groups, so plyNum must not exceed 10 or postion.Length.
	/// </summary>
	Transform[] coinCylinderObjArray_Created = new Transform[10];
	[HideInInspector]
	public CoinCylinderOnePlyCtrl[] coinCylinderScriptArray;
	
	public Transform coinCylinderPrefab;
	
	Camera uiCam = null;
	Camera mainCam = null;
	int plyNum;
	
	void Awake(){
		Instance = this;
		
		if (coinCylinderPrefab == null){
			GameObject prefabGameObj = Resources.Load("CoinCylinder/CoinCylinderOnePlyCtrl") as GameObject;
			coinCylinderPrefab = prefabGameObj.transform;
			
		}
		init();
		
	}
	public void init(){
		for(int i = 0; i < coinCylinderObjArray_Created.Length; ++i){
			if(coinCylinderObjArray_Created[i] != null){
				// Returns each created group to the Factory pool. The array slots still reference
				// them, so calling this again hands the same objects to Recycle.
				Factory.Recycle(coinCylinderObjArray_Created[i]);
				
			}
		}
	}
	
	//---------------Delay2Create----------------
	
	public void Delay2CreateCylinderArray(int plyNum, Transform[] postion){
		if(uiCam == null){
			uiCam = GameObject.FindWithTag("uiCamera").GetComponent<Camera>();
		}
		if(mainCam == null){
			mainCam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		}

		coinCylinderScriptArray = new CoinCylinderOnePlyCtrl[plyNum];
		for(int i = 0; i < plyNum; ++i){
			Transform mainCamChildTransform = postion[i];
			// The viewport z is forced to 0, so every group lies on the UI camera's position plane
			// whatever the depth of its 3D anchor.
			Vector3 childInUICamWorldPos = CamFactory.Get_2DWorldPos_By_3DWorldPos_FixedValue(mainCamChildTransform.position,
			                                                                                  false, false, true, Vector3.zero);
			coinCylinderObjArray_Created[i] = Factory.Create(coinCylinderPrefab, childInUICamWorldPos, mainCamChildTransform.rotation);
			coinCylinderScriptArray[i] = coinCylinderObjArray_Created[i].GetComponent<CoinCylinderOnePlyCtrl>();
			// Reparenting under the UI camera's parent moves the group into the UI hierarchy. The
			// scale is reset afterwards so it does not inherit a scale from the pool or the
			// prefab.
			coinCylinderObjArray_Created[i].parent = uiCam.transform.parent;
			coinCylinderObjArray_Created[i].localScale = Vector3.one;
			// This must be set before the group's Start runs, because Start gives this rotation to
			// every cylinder it creates.
			coinCylinderObjArray_Created[i].GetComponent<CoinCylinderOnePlyCtrl>().singleCylinderRot = mainCamChildTransform.rotation;
		}
	}
}
