/*
 * Only holds a StartSceneStep1 reference named receiver and defines no behavior.
 */
using UnityEngine;

public class StartSceneStep1CameraButton : MonoBehaviour {
	public StartSceneStep1 receiver;
}
