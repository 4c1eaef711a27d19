/*
 * Plays menu music as an intro clip followed by a loop, reachable through a static Instance set in
 * Awake, with fades of about one second for other scripts to call.
 */
using UnityEngine;
using System.Collections;


public class MenuSceneMusic : MonoBehaviour {

	public AudioSource introMusic;
	public AudioSource loopMusic;

	public static MenuSceneMusic Instance = null;

	void Awake() {
	    Instance = this;
	}

	void Start () {
		introMusic.Play();
		StartCoroutine(WaitForIntro());
	}

	IEnumerator WaitForIntro() {
		
		while(introMusic.isPlaying) {
			yield return new WaitForEndOfFrame();
		}
		loopMusic.Play();
		// Once the intro ends, its clip is dropped and unused assets are unloaded; after that the
		// fades skip the intro.
		introMusic.clip = null;
		Resources.UnloadUnusedAssets();
	}

	public void FadeOut() {
		StartCoroutine(fadeToZero());
	}

	IEnumerator fadeToZero() {
		// t drops from 1 by frame time, so the fade lasts about one second.
		float t = 1;
		while (t > 0) {
			t -= Time.deltaTime;
			loopMusic.volume = t;
			if(introMusic.clip != null) introMusic.volume = t;
			yield return new WaitForEndOfFrame();
		}
		loopMusic.volume = 0;
		if(introMusic.clip != null) introMusic.volume = 0;
	}

	public void FadeIn() {
		StartCoroutine(fadeToOne());
	}
	IEnumerator fadeToOne() {
		float t = 0;
		while (t < 1) {
			t += Time.deltaTime;
			loopMusic.volume = t;
			yield return new WaitForEndOfFrame();
		}
		loopMusic.volume = 1;
	}
}
