/*
 * Searches a GameObject's hierarchy depth-first, either collecting every descendant with a given
 * tag or returning the first object with a given name.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectUtilities : MonoBehaviour {
	
	public static GameObject[] FindChildrenWithTag(GameObject parent, string tag) {
		
		List<GameObject> children = new List<GameObject>();
		FindChildrenRecursively(parent, tag, children);
		
		return children.ToArray();
	}
	
	/// <summary>
	/// Pre-order walk that appends matches to the shared list; the parent passed in is never tested
	/// itself.
	/// </summary>
	private static void FindChildrenRecursively(GameObject parent, string tag, List<GameObject> objects) {
		
		for(int i = 0; i < parent.transform.childCount; i++) {
			GameObject child = parent.transform.GetChild(i).gameObject;
			if(child.tag == tag) {
				objects.Add(child);
			}
			FindChildrenRecursively(child, tag, objects);
		}
	}

    public static GameObject FindChildWithName(GameObject parent, string name) {
        // Unlike the tag search, the starting object itself can match; returns null when nothing
        // in the subtree does.
        if (parent.name == name) {
            return parent;
        }

        for (int i = 0; i < parent.transform.childCount; i++) {
            GameObject child = GameObjectUtilities.FindChildWithName(parent.transform.GetChild(i).gameObject, name);
            if(child != null) {
                return child;
            }
        }

        return null;
    }
}
