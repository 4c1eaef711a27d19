/*
 * On click, passes this button's headIndex to headHolder.SetHeadIndex.
 */
using UnityEngine;

public class SelectHeadButton : MonoBehaviour 
{
	public StartSceneHeadController headHolder;
	public int headIndex = 0;
	
	void OnClick()
	{
		headHolder.SetHeadIndex(headIndex);
	}
}
