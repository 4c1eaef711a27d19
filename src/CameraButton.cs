/*
 * Tool button that, on release, selects the Photo tool and takes a photo if the camera accepts
 * touches, and claims every ray while a photo is being taken.
 */
using UnityEngine;

public class CameraButton : ToolButton
{
	
	public PhotoBoothCamera photoBoothCamera;
	
	public override void TouchDown()
	{ 
	}
	
	public override void TouchUp(bool selected)
	{        
		if (photoBoothCamera.acceptTouch)
		{
			SharedGameState.Instance.currentTool = SalonTool.Photo;
			photoBoothCamera.TakePhoto();
		}
	}
	
	public override bool AcceptTouch (Ray ray)
	{
		if(photoBoothCamera.takingPhoto)
			return true;
		
		return base.AcceptTouch (ray);
	}
}
