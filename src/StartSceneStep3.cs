/*
 * Finishes setup and starts the game. After a frame it color-matches the photo against the mask,
 * loads the mask and highlight textures for the chosen head and records that head's name. It then
 * copies the photo plane's render texture into SharedGameState.headTexture and loads GameScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Uses some hardcoded values, don't know a better solution
public class StartSceneStep3 : MonoBehaviour {
    public GameObject guiHolder;
    public GameObject maskPlane;
    public GameObject maskHighlightPlane;
    public GameObject photoPlane;
    public RenderTexture renderTexture;
    public GameObject[] heads;

    public void StartGame() {
        // Waits for end of frame so that the render texture has been refreshed
        StartCoroutine(MatchColors());
    }
    IEnumerator MatchColors() {
        yield return new WaitForEndOfFrame();
		SS2ColorMatcher colorMatcher = gameObject.AddComponent<SS2ColorMatcher>();
		colorMatcher.photoPlane = photoPlane;
		colorMatcher.maskPlane = maskPlane;

		colorMatcher.MatchColors();
		
		maskPlane.SetActive(true);
		maskHighlightPlane.SetActive(true);

		// Resource names are one-based: currentHeadIndex 0 loads Textures/head_mask1 and
		// Textures/head_mask1_heighlight.
		int index = SharedGameState.Instance.currentHeadIndex +1;
		maskPlane.renderer.material.mainTexture = (Texture)Instantiate(Resources.Load("Textures/head_mask" + index, typeof(Texture2D)));
		maskHighlightPlane.renderer.material.mainTexture = (Texture)Instantiate(Resources.Load("Textures/head_mask" + index + "_heighlight", typeof(Texture2D)));
        SharedGameState.Instance.currentHead = heads[SharedGameState.Instance.currentHeadIndex].name;
        yield return new WaitForEndOfFrame();

        StartGameLevel();

    }

    void StartGameLevel() {

        // photoPlane's texture must be a RenderTexture. ReadPixels reads from
        // RenderTexture.active, which is reset to null afterward.
        RenderTexture active = (RenderTexture)photoPlane.renderer.material.mainTexture;
        RenderTexture.active = active;
        int width = active.width;
        int height = active.height;

        Texture2D output = new Texture2D(width, height, TextureFormat.RGB24, false);
        output.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        output.name = "HELLO!";
        output.Apply();
        SharedGameState.Instance.headTexture = output;
        RenderTexture.active = null;

        Application.LoadLevel("GameScene");
    }
}
