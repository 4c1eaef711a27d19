/*
 * Keeps inactive, pre-created instances of each prefab under one container object and hands them
 * out by prefab name. Start builds one list per prefab, so calls made before Start find
 * pooledObjects unset. Objects are matched to their list only by name, which is why every instance
 * is renamed to its prefab's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
	
	public static ObjectPool instance;
	
	public GameObject[] objectPrefabs;
	// One list for each object type
	public List<GameObject>[] pooledObjects;

	public int defaultBufferAmount = 3;
	
	public int[] amountToBuffer;
	
	protected GameObject containerObject;
	
	void Awake() {
		instance = this;
	}
	
	void Start() {
		containerObject = new GameObject("ObjectPool");
		
		pooledObjects = new List<GameObject>[objectPrefabs.Length];
		
		int i = 0;
		foreach(GameObject prefab in objectPrefabs) {
			pooledObjects[i] = new List<GameObject>();
			
			int bufferAmount;
			
			// Buffer sizes pair with prefabs by index; any prefab past the end of amountToBuffer
			// gets defaultBufferAmount.
			if (i < amountToBuffer.Length) bufferAmount = amountToBuffer[i];
			else bufferAmount = defaultBufferAmount;
			
			for (int n = 0; n < bufferAmount; n++) {
				GameObject newObj = Instantiate(prefab) as GameObject;
				newObj.name = prefab.name;
				PoolObject(newObj);
			}
			i++;
		}
	}
	
	public GameObject GetObjectForType(string objectType, bool onlyPooled) {
		for(int i = 0; i < objectPrefabs.Length; i++) {
			GameObject prefab = objectPrefabs[i];
			if(prefab.name == objectType) {
				// Only the first prefab with a matching name is used. An empty list with
				// onlyPooled set, or no matching prefab, returns null.
				if (pooledObjects[i].Count > 0) {
					GameObject obj = pooledObjects[i][0];
					pooledObjects[i].RemoveAt(0);
					obj.transform.parent = null;
					obj.SetActive(true);
					return obj;
				}
				else 
					if (!onlyPooled) {
						GameObject newObj = Instantiate(objectPrefabs[i]) as GameObject;
						newObj.name = prefab.name;
						return newObj;
					}
				break;
			}
		}
		return null;
	}

	public void PoolObject(GameObject obj) {
		for(int i = 0; i < objectPrefabs.Length; i++) {
			if(objectPrefabs[i].name == obj.name) {
				obj.SetActive(false);
				obj.transform.parent = containerObject.transform;
				pooledObjects[i].Add(obj);
				return;
			}
		}
	}
}
