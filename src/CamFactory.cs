/*
 * Converts positions from the main camera's view to the UI camera's world space. Both cameras are
 * found by tag the first time any method runs, and are then kept in static fields that all three
 * methods share. A world point is projected to main-camera viewport coordinates, optionally
 * changed, and turned back into a world point.
 */
using UnityEngine;

public class CamFactory : MonoBehaviour {
	
	static Camera mainCam = null;
	static Camera uiCam = null;

	void Awake(){
		
	}

	public static Vector3 Get_2DWorldPos_By_3DWorldPos(Vector3 mainCamWorldPos){
		if(mainCam == null){
			mainCam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
			
		}
		if(uiCam == null){
			uiCam = GameObject.FindWithTag("uiCamera").GetComponent<Camera>();
			
		}
		// Viewport z is the distance from the main camera in world units, so the returned point
		// sits at that same depth in front of the UI camera.
		Vector3 pos2DInViewPort = mainCam.WorldToViewportPoint(mainCamWorldPos);
		return uiCam.ViewportToWorldPoint(pos2DInViewPort);
	}

	public static Vector3 Get_2DWorldPos_By_3DWorldPos_FixedValue(Vector3 _objInMainCamWorldPos, bool _fixedX, bool _fixedY, bool _fixedZ, Vector3 _fixedValue){
		if(mainCam == null){
			mainCam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
			
		}
		if(uiCam == null){
			uiCam = GameObject.FindWithTag("uiCamera").GetComponent<Camera>();
		}
		Vector3 pos2DInViewPort = mainCam.WorldToViewportPoint(_objInMainCamWorldPos);
		// Each set flag replaces one viewport component. With only _fixedZ set and _fixedValue
		// zero, (0.4, 0.7, 12) becomes (0.4, 0.7, 0), which lies on the UI camera's own position
		// plane.
		pos2DInViewPort = new Vector3(_fixedX ? _fixedValue.x : pos2DInViewPort.x,
		                              _fixedY ? _fixedValue.y : pos2DInViewPort.y,
		                              _fixedZ ? _fixedValue.z : pos2DInViewPort.z);
		return uiCam.ViewportToWorldPoint(pos2DInViewPort);
	}
	
	public static Vector3 Get_3DWorldPos_With_Fixed_ZValue(Vector3 _objInMainCamWorldPos, float _fixedZValue){
		if(mainCam == null){
			mainCam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
			
		}
		if(uiCam == null){
			uiCam = GameObject.FindWithTag("uiCamera").GetComponent<Camera>();
		}
		Vector3 pos2DInViewPort = mainCam.WorldToViewportPoint(_objInMainCamWorldPos);
		// Depth becomes the z offset from the camera. With the camera at z -10 and _fixedZValue 0,
		// the depth is 10, which lands on world z 0 when the camera faces +z unrotated.
		pos2DInViewPort = new Vector3(pos2DInViewPort.x, pos2DInViewPort.y, _fixedZValue - mainCam.transform.position.z);
		return mainCam.ViewportToWorldPoint(pos2DInViewPort);
	}
}
