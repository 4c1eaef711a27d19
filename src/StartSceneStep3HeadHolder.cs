using UnityEngine;

/// <summary>
/// Start and Update are empty; this component has no behaviour.
/// </summary>
public class StartSceneStep3HeadHolder : MonoBehaviour {

    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
