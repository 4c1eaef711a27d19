/*
 * Spawns accessory prefabs one at a time in array order at the box, wrapping around, and slides
 * each new one out to the spawn node; Reset must be called again to offer the next. With three
 * prefabs the order is 0, 1, 2, 0.
 */
using UnityEngine;

public class AccessoryBox : MonoBehaviour {
	public GameObject[] accessoryPrefabs;
	public GameObject currentAccessory;
	public GameObject spawnNode;
	
	int index = 0;
	void Start () {
		Reset ();
	}
	
	public void Reset()

	{
		currentAccessory = (GameObject) Instantiate(accessoryPrefabs[index]);
		currentAccessory.transform.parent = transform;
		currentAccessory.transform.localPosition = Vector3.zero;
		Accessory accessory = currentAccessory.GetComponent<Accessory>();
		accessory.accessoryBox = this;
		accessory.Appear(spawnNode.transform.localPosition);
		index ++;
		index %= accessoryPrefabs.Length;
		
	}
	
	
	
	public void TouchDown(){
		Debug.Log(gameObject.name);
		
	}
}
