/*
 * A click flips SharedGameState's beard flag, then asks the head controller to rebuild the current
 * head.
 */
using UnityEngine;

public class ToggleBeardButton : MonoBehaviour {
    public StartSceneHeadController headHolder;

    void OnClick() {
        SharedGameState.Instance.enableBeard = !SharedGameState.Instance.enableBeard;
        headHolder.ReloadHead();
    }
}
