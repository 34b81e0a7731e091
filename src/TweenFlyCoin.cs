/*
 * Bobs a coin up and back down once each time the object is enabled, then deactivates itself.
 * OnEnable restarts the upward phase. Each phase evaluates tweenCurve against the seconds since
 * that phase began and lerps localPosition between y startY and targetY, with x and z at 0. A
 * phase ends only when the curve reaches 1, so the curve must reach that value.
 */
using UnityEngine;

public class TweenFlyCoin : MonoBehaviour {
	
	Transform curTransform;

	bool startTween;
	float tweenTargetTime;

	public float startY = 52f;
	public float targetY = 90f;

	Vector3 downPos;
	Vector3 topPos;

	enum TweenState{
		wait4AWhile,
		tweeningUp,
		tweeningDown,
		finish,
	};

	TweenState curTweenState = TweenState.finish;

	public AnimationCurve tweenCurve;
	float startCurvePoint;

	void Awake(){
		curTransform = transform;

		// Computed once in Awake, so startY/targetY changes made after that are ignored.
		downPos = new Vector3(0, startY, 0);
		topPos = new Vector3(0, targetY, 0);
	}

	void OnEnable(){
		startTween = true;
		curTweenState = TweenState.tweeningUp;
		startCurvePoint = Time.time;
		tweenTargetTime = 0.5f;
	}

	void Update () {
		if(curTweenState == TweenState.wait4AWhile){
			if(Time.time > tweenTargetTime){
				tweenTargetTime = 0f;
				curTweenState = TweenState.tweeningUp;
			}

		}
		else if(curTweenState == TweenState.tweeningUp){
			tweenTargetTime = tweenCurve.Evaluate(Time.time - startCurvePoint);
			if(tweenTargetTime < 1f){
				curTransform.localPosition =  Vector3.Lerp(downPos, topPos, tweenTargetTime);
			}
			else{
				curTweenState = TweenState.tweeningDown;
				// The curve clock restarts for the downward phase, which replays the same curve in
				// reverse direction.
				startCurvePoint = Time.time;
			}
		}
		else if(curTweenState == TweenState.tweeningDown){
			tweenTargetTime = tweenCurve.Evaluate(Time.time - startCurvePoint);
			if(tweenTargetTime < 1f){
				curTransform.localPosition =  Vector3.Lerp(topPos, downPos, tweenTargetTime);
			}
			else{
				curTweenState = TweenState.finish;
				tweenTargetTime = 0f;
				gameObject.SetActive(false);
			}
		}
	}
}
