/*
 * Marks one photo-source button as selected or not. Selecting shows its indicator circle, drops
 * the photo plane, stores its cameraMode in shared game state and sets a target rotation about Y;
 * Update then eases the object toward that rotation.
 */
using UnityEngine;

public class MenuSceneCameraIndicator : MonoBehaviour
{

	public AnimateSpriteSheet indicatorCircle;
    public int cameraMode = 1;
    public float angleRotation = 180;
    public GameObject photoPlane;
	
	bool isUp = false;


	Quaternion targetRotation;
	Quaternion initialRotation;
	
    void Awake()
    {
		targetRotation = initialRotation = transform.localRotation;
    }

    public void Select(bool selected)
    {
        if (selected)
        {
			indicatorCircle.gameObject.SetActive(true);
            // The plane animations and the sound play only when the state changes; isUp starts
            // false, so the first deselect plays "Up".
            if (isUp)
            {
                photoPlane.animation.Play("Down");
                indicatorCircle.Play();
                audio.Play();
            }
            isUp = false;
            SharedGameState.Instance.selectedCameraMode = cameraMode;

			targetRotation = initialRotation * Quaternion.Euler(0,angleRotation,0);
        }
        else
        {
			indicatorCircle.gameObject.SetActive(false);
            if (!isUp)
            {
                photoPlane.animation.Play("Up");
            }
            isUp = true;
			targetRotation = initialRotation;
        }
    }
	void Update() {
		// Moves a share of the remaining angle each frame, e.g. about a sixth (10/60) at 60 fps.
		transform.localRotation = Quaternion.Lerp(transform.localRotation, targetRotation, Time.deltaTime*10);
	}
}
