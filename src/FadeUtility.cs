/*
 * Fades a white full-screen UISprite between transparent and opaque to hide or reveal the scene,
 * and can load another scene once it is covered. Public entry points stop every coroutine on this
 * component first, so a new fade replaces a running one. Fade-outs start from the sprite's current
 * alpha, while a fade-in always starts fully opaque and deactivates the sprite when done.
 */
using UnityEngine;
using System.Collections;

/* the one and only fade utility */
public class FadeUtility : MonoBehaviour {

    public static FadeUtility Singleton;

    public UISprite sprite;

    public bool shouldFadeIn;

    void Awake() {
		// Only the first instance becomes Singleton; later instances still run but can't be
		// reached through it.
		if(!Singleton) {
			Singleton = this;
		}

        sprite.gameObject.SetActive(true);

        if (shouldFadeIn) {
            FadeInScene();
        }
    }
    
    /* fade in the current scene */
    public void FadeInScene() {
        sprite.gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(FadeIn());
    }

    /* fade out current scene, load new scene  */
    public void FadeOut(string loadScene) {
      
        StopAllCoroutines();
        StartCoroutine(FadeOutAndLoadScene(loadScene));
    }

	public void StopAll() {
		StopAllCoroutines();
	}

    /* fade out current scene */
    public IEnumerator FadeOut() {
        sprite.gameObject.SetActive(true);
        yield return StartCoroutine(FadeToAlpha(1.0f, sprite.color.a, 0.4f));
    }

    private IEnumerator FadeOutAndLoadScene(string loadScene) {
        sprite.gameObject.SetActive(true);
        yield return StartCoroutine(FadeToAlpha(1.0f, sprite.color.a, 0.4f));

        if(!string.IsNullOrEmpty(loadScene)) {
            Application.LoadLevel(loadScene);
        }
    }

    /* fade in new scene */
    private IEnumerator FadeIn() {
       
        
        yield return StartCoroutine(FadeToAlpha(0, 1, 2.0f));
        sprite.gameObject.SetActive(false);
    }

    /* fades to a given alpha and fromAlpha */
    private IEnumerator FadeToAlpha(float alpha, float fromAlpha, float fadeTime) {

        Color startColor = new Color(1, 1, 1, fromAlpha);
        sprite.color = startColor;

        Color targetColor = new Color(1, 1, 1, alpha);

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        float t = 0.0f;
        while(t < 1.0f) {
            // Progress is frame time over fadeTime: at 60 fps with 0.4 s, each frame adds about
            // 0.042, so the loop takes about 24 frames after the two initial waits.
            t = t + (Time.deltaTime / fadeTime);
            sprite.color = Color.Lerp(startColor, targetColor, t);
            yield return new WaitForEndOfFrame();
        }
        if(alpha > 0) {
            sprite.gameObject.SetActive(true);
        }
        sprite.color = targetColor;
    }
}
