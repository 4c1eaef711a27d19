/*
 * Moves a page index forward or back, sets the main camera's zoom for the page, and starts step3
 * whenever the index lands on 1, replacing that step's object.
 */
using UnityEngine;

public class StepController : MonoBehaviour
{
	public GameObject[] steps;
	public GameObject[] guiHolders;

	public GameObject nextButton;
	public GameObject backButton;
	public RenderTexture renderTexture;

	public StartSceneStep3 step3;

	public int currentPage;

	void Start()
	{
		UpdateGUI();
	}

	public void Step(bool forward)
	{
		currentPage += forward ? 1 : -1;
		// Page 1 is never clamped or zoomed, so going back from page 2 also starts step3.
		if (currentPage == 1)
		{
			StartGame();
		}
		else
		{
			currentPage = Mathf.Max(0, currentPage);
			currentPage = Mathf.Min(2, currentPage);
			UpdateGUI();
		}
	}

	void UpdateGUI()
	{
		// Page 2 gets orthographic size 1, twice the 0.5 used elsewhere, so it shows more of the
		// scene.
		Camera.main.orthographicSize = currentPage == 2 ? 1f : 0.5f;
	}

	void StartGame()
	{
		steps[1].SetActive(false);
		
		step3.gameObject.SetActive(true);
		step3.StartGame();
	}
}
