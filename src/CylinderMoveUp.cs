using UnityEngine;

/// <summary>
/// Raises a cylinder to a height scaled by odds after ApplyInfo, over 1/moveUpSpeed seconds (0.5 s
/// by default). ApplyInfo also activates the FlyCoin child.
/// </summary>
public class CylinderMoveUp : MonoBehaviour {
	
	Transform curTransform;
	
	public float moveUpSpeed = 2f;
	
	float lerpValue;
	float startValue;
	float endValue;
	
	GameObject FlyCoin;

	enum MoveUpState{
		startMoveUp,
		Uping,
		finish,
	};

	MoveUpState curMoveUpState = MoveUpState.finish;

	void Awake(){
		curTransform = transform;
		FlyCoin = transform.gameObject.transform.FindChild("FlyCoin").gameObject;
	}

	public void ApplyInfo(int iPower, int max_power, int iOdds){
		if(FlyCoin == null){
			FlyCoin = transform.gameObject.transform.FindChild("FlyCoin").gameObject;
		}
		FlyCoin.SetActive(true);
		lerpValue = 0f;
		startValue = 0f;
		// Example: max_power 500 and odds 20 give 0.04, boosted ×10 to 0.4, so the height is 64.
		// Results are capped at 160. A positive ratio with max_power 0 is infinite and is also
		// capped.
		if(max_power <= 1000){
			float ratio = iOdds / (float)max_power;
			if(ratio < 0.1f){
				ratio *= 10;
			}
			endValue = ratio * 160f;
			
		}
		else if(max_power <= 10000){
			float ratio = iOdds / 10000f;
			if(ratio < 0.1f){
				ratio *= 5f;
			}
			endValue = ratio * 160f;
		}
		else{
			float ratio = iOdds / 100000f;
			if(ratio < 0.1f){
				ratio *= 5f;
			}
			endValue = ratio * 160f;
		}
		if(endValue > 160f){
			endValue = 160f;
		}
		curMoveUpState = MoveUpState.startMoveUp;
	}
	void Update () {

		if(curMoveUpState == MoveUpState.startMoveUp) {
			lerpValue += Time.deltaTime * moveUpSpeed;
			// Each rise starts again from y 0. On the last frame lerpValue is above 1, and
			// Mathf.Lerp clamps it, so the cylinder ends exactly at endValue.
			curTransform.localPosition = new Vector3(
													 curTransform.localPosition.x,
													 Mathf.Lerp(startValue, endValue, lerpValue),
													 curTransform.localPosition.z
													 );
			if(lerpValue > 1f){
				lerpValue = 0f;
				curMoveUpState = MoveUpState.finish;
			}
		}
	}
}
