/*
 * Shows a queue of up to three value cylinders for one player, kept in a ring of three pooled
 * objects that slide right one gap at a time. StartShowOneCylinder queues a value and clears
 * handleAddItems. The next Update that is not mid-slide then calls CheckItems, which lays out the
 * queued cylinders and starts the newest one rising. Update cycles halt (wait 1 s) → startLerp
 * (snapshot the count and ring start) → lerping (slide) → halt. Each slide hides the front
 * cylinder and advances the ring.
 */
using UnityEngine;

public class CoinCylinderOnePlyCtrl : MonoBehaviour {
	
	Transform curTransform;
	
	public Transform coinCylinderPrefab;
	Transform[] coinCylinderArray;
	
	public float cylinderGap = 22f;
	/// <summary>
	/// Ring size. The arrays, the modulo indexing and the queue limit all use it.
	/// </summary>
	int totalCylinderNum = 3;
	
	int curCylinderNum;
	
	public float lerpSpeed = 2f;
	float lerpPlus;
	
	Vector3[] initPos;
	Vector3[] targetPos;
	
	int startCylinderIndex;
	
	CylinderMoveUp[] cylinderMoveUpScripts;
	
	UILabel[] uiLabelArray;
	
	public Quaternion singleCylinderRot = Quaternion.identity;
	
	/// <summary>
	/// These snapshots, taken in StartLerp, let a value that arrives during a slide be counted
	/// against the layout that existed before the slide. CheckItems then rebuilds from them.
	/// </summary>
	int startCylinderIndex_temp;
	int curCylinderNum_temp;
	
	enum LerpState{
		startLerp, 
		lerping,
		halt,
	};

	LerpState curLerpState = LerpState.halt;
	
	float haltTargetTime = 1f;
	
	bool addItemInLerping = false;

	bool handleAddItems = true;
	
	int coinValue;
	int iMax_power;
	int iOdds;
	
	void Awake(){
		curTransform = transform;
	}
	void Start () {
		coinCylinderArray = new Transform[totalCylinderNum];
		initPos = new Vector3[totalCylinderNum];
		targetPos = new Vector3[totalCylinderNum];
		cylinderMoveUpScripts = new CylinderMoveUp[totalCylinderNum];
		uiLabelArray = new UILabel[totalCylinderNum];
		for(int i = 0; i < totalCylinderNum; ++i){
			coinCylinderArray[i] = Factory.Create(coinCylinderPrefab, Vector3.zero, singleCylinderRot);
			coinCylinderArray[i].parent = curTransform;
			coinCylinderArray[i].localScale = Vector3.one;
			// Slot i starts at x = -22·(i+1) with the default gap (-22, -44, -66) and hidden,
			// until CheckItems shows it.
			coinCylinderArray[i].localPosition = new Vector3(-cylinderGap * i - cylinderGap, 0f, 0f);
			cylinderMoveUpScripts[i] = coinCylinderArray[i].GetComponent<CylinderMoveUp>();
			uiLabelArray[i] = coinCylinderArray[i].FindChild("Value").GetComponent<UILabel>();
			coinCylinderArray[i].gameObject.SetActive(false);
		}
	}
	public void StartShowOneCylinder(int _value, int max_power, int odds){
		if(curLerpState == LerpState.lerping){
			// A full queue silently drops the value. Only the last call's value, power and odds
			// survive until CheckItems runs.
			if(curCylinderNum_temp >= totalCylinderNum){
				return;
			}	
			curCylinderNum_temp++ ;
			addItemInLerping = true;
			handleAddItems = false;
		}
		else{
			if(curCylinderNum >= totalCylinderNum){
				return;
			}
			curCylinderNum++ ;
			curLerpState = LerpState.halt;
			handleAddItems = false;
			// Adding while idle restarts the 1 s wait, so the new cylinder is seen before the
			// queue slides.
			haltTargetTime = Time.time + 1f;
		}
		
		coinValue = _value;
		iOdds = odds;
		iMax_power = max_power;
	}
	
	void Update () {
		if(curLerpState != LerpState.lerping && handleAddItems == false) {
			CheckItems();
			handleAddItems = true;
		}
		
		if(curLerpState == LerpState.startLerp){
			StartLerp();
		}
		else if(curLerpState == LerpState.lerping){
			lerpPlus += Time.deltaTime * lerpSpeed;
			if(lerpPlus <= 1f){
				for(int i = 0; i < curCylinderNum; ++i){
					// Only x is interpolated. initPos/targetPos are indexed by queue position i,
					// while the objects are indexed by ring slot.
					coinCylinderArray[(startCylinderIndex + i) % totalCylinderNum].localPosition = new Vector3(
																						Mathf.Lerp(initPos[i].x, targetPos[i].x, lerpPlus),
																						coinCylinderArray[(startCylinderIndex + i) % totalCylinderNum].localPosition.y,
																						coinCylinderArray[(startCylinderIndex + i) % totalCylinderNum].localPosition.z
																						);
					
					
				}
				
			}
			else{
				// Past lerpPlus 1 the front cylinder has reached x 0. It is dropped to y -50 and
				// hidden, and the ring start advances, so the next CheckItems re-places it as the
				// back slot.
				coinCylinderArray[startCylinderIndex].localPosition = new Vector3(coinCylinderArray[startCylinderIndex].localPosition.x,
																				  -50f,
																				  coinCylinderArray[startCylinderIndex].localPosition.z);
				coinCylinderArray[startCylinderIndex].gameObject.SetActive(false);
				startCylinderIndex = (startCylinderIndex + 1) % totalCylinderNum;
				curCylinderNum--;
				lerpPlus = 0f;
				haltTargetTime = Time.time + 1f;
				curLerpState = LerpState.halt;
			}

		}
		else if (curLerpState == LerpState.halt){
			if(Time.time > haltTargetTime){
				haltTargetTime = Time.time + 1f;
				if(curCylinderNum > 0){
					curLerpState = LerpState.startLerp;
				}
			}
		}
	}
	
	void CheckItems(){
		if(addItemInLerping){
			// Example: two were shown when the slide began (temp 2) and one arrived during it
			// (temp 3). The slide removes one, so 3 - 1 = 2 remain, starting one slot after the
			// snapshot.
			curCylinderNum = curCylinderNum_temp - 1;
			// In both branches the front is the snapshot start plus one, because the front
			// cylinder is always consumed after a snapshot. At first both are 0, so the first
			// cylinder uses slot 1.
			startCylinderIndex = (startCylinderIndex_temp + 1) % totalCylinderNum;
			for(int i = 0; i < curCylinderNum; ++i){
				// Hidden slots are placed at their queue position. Visible ones stay where the
				// slide left them, which matches the same x.
				if(!coinCylinderArray[(startCylinderIndex + i) % totalCylinderNum].gameObject.activeInHierarchy){
					coinCylinderArray[(startCylinderIndex + i) % totalCylinderNum].localPosition = new Vector3(-cylinderGap * i - cylinderGap, 0f, 0f);
				}
				coinCylinderArray[(startCylinderIndex + i) % totalCylinderNum].gameObject.SetActive(true);
				initPos[i] = new Vector3(-cylinderGap * i - cylinderGap, 0f, 0f);
				targetPos[i] = initPos[i] + new Vector3(cylinderGap, 0f, 0f);
			}
		}
		else{
			startCylinderIndex = (startCylinderIndex_temp + 1) % totalCylinderNum;
			for(int i = 0; i < curCylinderNum; ++i){
				if(!coinCylinderArray[(startCylinderIndex + i) % totalCylinderNum].gameObject.activeInHierarchy){
					coinCylinderArray[(startCylinderIndex + i) % totalCylinderNum].localPosition = new Vector3(-cylinderGap * i - cylinderGap, 0f, 0f);
				}
				coinCylinderArray[(startCylinderIndex + i) % totalCylinderNum].gameObject.SetActive(true);
				initPos[i] = new Vector3(-cylinderGap * i - cylinderGap, 0f, 0f);
				targetPos[i] = initPos[i] + new Vector3(cylinderGap, 0f, 0f);
			}
		}
		// The last queued slot is the newest one. It is the only one that receives the label and
		// the rise values.
		int index = (startCylinderIndex + curCylinderNum - 1) % totalCylinderNum;
		uiLabelArray[index].text = coinValue.ToString();
		cylinderMoveUpScripts[index].ApplyInfo(coinValue, iMax_power, iOdds);
		addItemInLerping = false;
		
	}
	void StartLerp(){
		curCylinderNum_temp = curCylinderNum;
		startCylinderIndex_temp = startCylinderIndex;
		curLerpState = LerpState.lerping;
	}
}
