/*
 * A click zooms the face photo one step in the configured direction.
 */
using UnityEngine;

public class CSZoomButton : MonoBehaviour {

	public ZoomDirection zoomDirection;
	
	public CSFaceController faceController;
	void OnClick(){
		faceController.ZoomFace(zoomDirection);
	}
	
}
