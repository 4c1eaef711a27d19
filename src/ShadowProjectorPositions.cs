/*
 * Each frame keeps the shadow's x and z but sets its height to the tool's y plus offset, so the
 * shadow follows the tool up and down.
 */
using UnityEngine;

public class ShadowProjectorPositions : MonoBehaviour {

	public GameObject shadow;
	public GameObject tool;
	public float offset;

	void Update () {
		shadow.transform.position = new Vector3(
			shadow.transform.position.x,
			tool.transform.position.y + offset,
			shadow.transform.position.z
		);
	}
}
