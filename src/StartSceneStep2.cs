/*
 * Lets the user drag three markers for the left eye, right eye and mouth over the photo with a
 * single finger, and on disable copies their local positions into the SharedGameState offsets.
 * OnFingerDown grabs the nearest marker, Update moves it by each frame's finger movement, and
 * OnFingerUp releases it, while a drag indicator follows the grabbed marker. A click hides this
 * step and activates step3.
 */
using UnityEngine;
using System.Collections;

// Uses some hardcoded values, don't know a better solution
public class StartSceneStep2 : MonoBehaviour {
    public GameObject guiHolder;
    public GameObject leftEyeIndicator;
    public GameObject rightEyeIndicator;
    public GameObject mouthIndicator;
    public GameObject photoPlane;
    public GameObject indicatorsHolder;
    public GameObject dragIndicator;
    public GameObject step3;

    GameObject draggedGameObject;
    /// <summary>
    /// Index of the finger driving the drag, or -1 when there is none; only one finger is tracked
    /// at a time.
    /// </summary>
    int currentFinger = -1;

    ArrayList pickers = new ArrayList();

    void Start() {
        pickers.Add(leftEyeIndicator);
        pickers.Add(rightEyeIndicator);
        pickers.Add(mouthIndicator);

        Debug.LogError("SHOULD NOT RUN");
    }

    void OnClick() {
        Debug.Log("DSDSADS");
        indicatorsHolder.SetActive(false);
        photoPlane.SetActive(false);
        step3.SetActive(true);

        guiHolder.SetActive(false);
    }

    void OnEnable() {
        // An orthographic size of 0.5 makes the view one world unit tall, so world distances here
        // are fractions of the screen height.
        Camera.main.orthographicSize = 0.5f;
        photoPlane.SetActive(true);
        guiHolder.SetActive(true);
        indicatorsHolder.SetActive(true);

    }

    void OnDisable() {
        Debug.Log("disable");
        if (guiHolder != null) {
            guiHolder.SetActive(false);
        }
        if (photoPlane != null) {
            photoPlane.SetActive(false);
        }
        if (indicatorsHolder != null) {
            indicatorsHolder.SetActive(false);
        }
        if(leftEyeIndicator != null) {
            SharedGameState.Instance.offsetLeftEye = leftEyeIndicator.transform.localPosition;

        }
        if (rightEyeIndicator!= null) {
            SharedGameState.Instance.offsetRightEye = rightEyeIndicator.transform.localPosition;

        }
        if (mouthIndicator != null) {
            SharedGameState.Instance.offsetMouth = mouthIndicator.transform.localPosition;

        }
    }

    void OnFingerUp(FingerEvent e) {
        if (e.Finger.Index == currentFinger) {
            currentFinger = -1;
        }
        // Any finger lifting ends the drag, but only the tracked finger's lift frees currentFinger
        // for a new grab.
        draggedGameObject = null;
        dragIndicator.SetActive(false);
    }

    void OnFingerDown(FingerEvent e) {
        if (currentFinger > -1) {
            return;
        }

        if(!mouthIndicator.activeInHierarchy) {
            return;
        }

        Vector3 inputLoc = Camera.mainCamera.ScreenToWorldPoint(e.Finger.Position);
        float distance = float.MaxValue;
        GameObject closest = null;
        foreach (GameObject item in pickers) {

            // Distance ignores z because the Vector3 arguments convert to Vector2.
            float newDistance = Vector2.Distance(item.transform.position, inputLoc);
            if (newDistance < distance) {
                closest = item;
                distance = newDistance;
            }
        }

        // A marker is grabbed only within 0.15 world units, which is 15% of the screen height at
        // the size set in OnEnable; a touch farther from all three markers is ignored.
        if (distance < 0.15f) {

            draggedGameObject = closest;
            dragIndicator.SetActive(true);

            PositionIndicator();
            currentFinger = e.Finger.Index;
        }
    }

    void Update() {

        if (draggedGameObject == null) {
            return;
        }
        if (currentFinger < 0) {
            return;
        }
        FingerGestures.Finger finger = FingerGestures.GetFinger(currentFinger);

        Vector3 position = Camera.mainCamera.ScreenToWorldPoint(finger.Position);
        Vector3 prevPosition = Camera.mainCamera.ScreenToWorldPoint(finger.PreviousPosition);
        // Applying the frame's movement instead of the finger's absolute position keeps the grab
        // offset between finger and marker.
        Vector3 change = position - prevPosition;
        change.z = 0;
        draggedGameObject.transform.localPosition = draggedGameObject.transform.localPosition + change;

        PositionIndicator();
    }

    void PositionIndicator() {
        dragIndicator.transform.position = new Vector3(draggedGameObject.transform.position.x, draggedGameObject.transform.position.y,
                dragIndicator.transform.position.z);
    }
}
