/*
 * Handles touches for the accessory tool group: a touch that hits a box selects the accessory tool
 * and hands it that box's current accessory.
 */
using UnityEngine;

public class AccessoryGroup : ToolGroup {
	public GameObject[] accessoryBoxes;
	

	public ToolAccessory accessoryTool;
	public override bool AcceptTouch(Vector3 position)
	{
		GameObject box = BoxForPosition(position);
		if(box != null){
			AccessoryBox accessoryBox = box.GetComponent<AccessoryBox>();
			accessoryBox.TouchDown();
			SharedGameState.Instance.currentTool = SalonTool.Accessory;
			accessoryTool.currentAccessory = accessoryBox.currentAccessory.GetComponent<Accessory>();
		}
		return false;
	}
	
	GameObject BoxForPosition(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		foreach(GameObject box in accessoryBoxes){
			// Boxes are tested in array order within 100 units, so the first hit wins when
			// colliders overlap.
			if(box.collider.Raycast (ray, out hit, 100f))
				return box;
		}
		return null;
	}
	
	
	public override void DidGoToToolGroup (GameObject indicator)
	{
		SharedGameState.Instance.currentTool = SalonTool.NoTool;
	}
}
