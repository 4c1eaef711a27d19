/*
 * Loads the face photo, either from a file path or from a bundled placeholder, onto the photo
 * plane, reads face landmark offsets from info.txt in persistent storage into SharedGameState,
 * then calls stepController.Step(true). Both paths hide the GUI, show the loading GUI, and wait
 * for the end of the frame before the blocking load so that the loading GUI is drawn first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

// Uses some hardcoded values, don't know a better solution
public class StartSceneStep1 : MonoBehaviour {
    public StepController stepController;

    public GameObject loadingGUI;
    public GameObject photoPlane;
    public GameObject guiHolder;

	public void LoadFaceImage(string path) {

		guiHolder.SetActive(false);
		loadingGUI.SetActive(true);
		SettingsButton.sharedInstance.FadeOut(0, 0);
        StartCoroutine(LoadFaceImageWait(path));
	}

	IEnumerator LoadFaceImageWait(string path) {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		LoadFaceImageWaitFinished(path);
	}

	void LoadFaceImageWaitFinished(string path) {
        byte[] bytes = File.ReadAllBytes(path);
		
		// 1024 is only a starting size; LoadImage resizes the texture to the decoded image.
		Texture2D faceTexture = new Texture2D(1024, 1024, TextureFormat.RGB24, true);
        faceTexture.LoadImage(bytes);
		
		photoPlane.renderer.material.mainTexture = faceTexture;
        string fileName = Path.GetFileNameWithoutExtension(path);
        Debug.Log("Got filename: " + fileName);
        // The file name must be an integer: a path ending in 2.jpg sets currentHeadIndex to 2, and
        // a non-numeric name makes Convert.ToInt32 throw before the step advances.
        SharedGameState.Instance.currentHeadIndex = Convert.ToInt32(fileName);
        Debug.Log(SharedGameState.Instance.currentHeadIndex);
        UpdateFacePositions();
		GoToNextStep();
	}

    // Positions are stores in file, don't know a better solution
    void UpdateFacePositions() {
        string filePath = Application.persistentDataPath + "/info.txt";
        // Without the file, the offsets keep whatever values they already had.
        if (!File.Exists(filePath)) {
            Debug.Log("File " + filePath + " doesn't exist.");
            return;
        }
        StreamReader reader = File.OpenText(filePath);
        string text = reader.ReadToEnd();
        reader.Close();
        // Counting only non-empty lines, three "x|y" lines give the left eye, right eye and mouth,
        // then an integer line gives the mouth index; later lines are ignored. For example,
        // "0.1|0.2" as the first line gives offsetLeftEye (0.1, 0.2, 0).
        string[] lines = text.Split("\n"[0]);
        int counter = 0;
        foreach (string line in lines) {
            if (line.Length < 1)
                continue;
            if (counter < 3) {
                string[] positions = line.Split("|"[0]);
                float xPos = (float)Convert.ToDouble(positions[0]);
                float yPos = (float)Convert.ToDouble(positions[1]);
                if (counter == 0) {
                    SharedGameState.Instance.offsetLeftEye = new Vector3(xPos, yPos, 0);

                } else if (counter == 1) {
                    SharedGameState.Instance.offsetRightEye = new Vector3(xPos, yPos, 0);
                } else {
                    SharedGameState.Instance.offsetMouth = new Vector3(xPos, yPos, 0);
                }

            } else if (counter == 3) {
                SharedGameState.Instance.mouthIndex = Convert.ToInt32(line);
            }

            counter++;
        }
    }

    public void LoadPlaceholderImage() {
		guiHolder.SetActive(false);
		loadingGUI.SetActive(true);
		StartCoroutine(LoadPlaceholderWait());
	}
	
	IEnumerator LoadPlaceholderWait() {
		yield return new WaitForEndOfFrame();
		LoadPlaceholderWaitFinished();
	}
	
	void LoadPlaceholderWaitFinished() {
		Texture2D faceTexture = (Texture2D)Instantiate(Resources.Load("Faces/Face-1", typeof(Texture2D)));

		photoPlane.renderer.material.mainTexture = faceTexture;
        UpdateFacePositions();
		GoToNextStep();
	}

	void GoToNextStep() {
		stepController.Step(true);
	}
	
	void OnDisable() {
		if(guiHolder != null) {
			guiHolder.SetActive(false);
		}
	}
}
