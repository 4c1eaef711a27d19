/*
 * Cycles through three head prefabs, replacing the current instance on each click and parenting
 * the new one at this object's origin. The index advances after each instantiation, so Start shows
 * head1 and the first click shows head2.
 */
using UnityEngine;

public class SSHeadHolder : MonoBehaviour 
{
	public GameObject head1;
	public GameObject head2;
	public GameObject head3;
	private GameObject currentHead;
	private int index;
	
	void Start ()
	{	
		ChangeHead();
	}

	void OnClick()
	{
		ChangeHead();
		Debug.Log("Changing head");
	}
	
	void ChangeHead()
	{
		if (currentHead != null) Destroy(currentHead);
		if (index % 3 == 0) currentHead = (GameObject) Instantiate(head1);
		if (index % 3 == 1) currentHead = (GameObject) Instantiate(head2);
		if (index % 3 == 2) currentHead = (GameObject) Instantiate(head3);
		currentHead.transform.parent = transform;
		currentHead.transform.localPosition = Vector3.zero;
		currentHead.transform.localRotation = Quaternion.identity;
		index ++;
	}
}
