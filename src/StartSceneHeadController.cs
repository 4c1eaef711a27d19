/*
 * Shows the selected head model over the color-matched photo. On enable it waits a frame, runs
 * SS2ColorMatcher on the photo and mask planes, shows the mask and highlight planes, then builds
 * the head. heads, maskTextures and highlightTextures are parallel arrays read at the same index,
 * so each must be longer than any index used.
 */
using UnityEngine;
using System.Collections;

public class StartSceneHeadController : MonoBehaviour {
    public GameObject[] heads;
    public Texture[] maskTextures;
    public Texture[] highlightTextures;

    public GameObject headOffset;
    public GameObject maskPlane;
    public GameObject highlightPlane;
    public GameObject photoPlane;
    public RenderTexture renderTexture;

    GameObject currentHead;
    int index;

    void OnEnable() {
        Debug.LogError("HEAD!");
        // Waits for end of frame so that the render texture has been refreshed
        StartCoroutine(MatchColors());
    }

    IEnumerator MatchColors() {
        yield return new WaitForEndOfFrame();
        SS2ColorMatcher colorMatcher = gameObject.GetComponent<SS2ColorMatcher>();
        if (colorMatcher == null)
            colorMatcher = gameObject.AddComponent<SS2ColorMatcher>();
        colorMatcher.photoPlane = photoPlane;
        colorMatcher.maskPlane = maskPlane;

        colorMatcher.MatchColors();

        maskPlane.SetActive(true);
        highlightPlane.SetActive(true);

        ChangeHead();
    }

    void OnDisable() {
        if(maskPlane != null) {
            maskPlane.SetActive(false);
        }
        if(highlightPlane != null) {
            highlightPlane.SetActive(false);
        }
    }

    public void ReloadHead() {
        ChangeHead();
    }

    public void SetHeadIndex(int index) {
        // Rebuilds only when the index changes; ReloadHead forces a rebuild at the same index.
        if(this.index != index) {
            this.index = index;

            ChangeHead();
        }
    }

    void ChangeHead() {
        // Destroy is deferred until the end of the frame, so the old and new heads briefly
        // coexist.
        if(currentHead != null) {
            Destroy(currentHead);
        }

        // Records the prefab's name, which has no "(Clone)" suffix, for code such as the character
        // sound paths.
        SharedGameState.Instance.currentHead = heads[index].name;
        currentHead = (GameObject)Instantiate(heads[index]);
        currentHead.transform.parent = headOffset.transform;
        currentHead.transform.localPosition = Vector3.zero;
        currentHead.transform.localRotation = Quaternion.identity;

        // The instance must carry SS2Head; its head, arms and mouth meshes all sample the shared
        // render texture.
        SS2Head head = currentHead.GetComponent<SS2Head>();
        head.headMesh.renderer.material.mainTexture = renderTexture;
        head.armsMesh.renderer.material.mainTexture = renderTexture;
        head.mouthMesh.renderer.material.mainTexture = renderTexture;

        UpdateMaskTexture();
        UpdateHighlights();
    }

    void UpdateMaskTexture() {
        maskPlane.renderer.material.mainTexture = maskTextures[index];
    }

    void UpdateHighlights() {
        highlightPlane.renderer.material.mainTexture = highlightTextures[index];
    }
}
