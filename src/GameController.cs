/*
 * Sets up the salon scene. Start spawns the head chosen in shared state under the camera group and
 * wires it to the touch controller. A coroutine chain then loads and applies the head texture and
 * waits for the head to report it is finished. It then fades the scene in and, one second later,
 * enables touch and the back button. After that, LateUpdate adds the shared eye and mouth offsets
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour 
{
	public GameObject face;
	public GameObject leftEye;
	public GameObject rightEye;
	public GameObject mouth;
	public GameObject cameraGroup;
	public GameObject backButton;
	
	private GameObject head;
	
	public Animation faceAnimation;
	
	public TouchController touchController;
	
	public AnimationController animationController;
	
	[System.NonSerialized]
	public Head headController;
	
	private SS2Head headInfo;
	
	Vector3 offsetMouth;
	Vector3 offsetLeftEye;
	Vector3 offsetRightEye;
	
	private bool didStart = false;
	
	void Start()
	{
		SharedGameState.Instance.currentTool = SalonTool.Comb;

		head = (GameObject)Instantiate(Resources.Load("Heads/" + SharedGameState.Instance.currentHead, typeof(GameObject)));
		head.transform.parent = cameraGroup.transform;
		
		headInfo = head.GetComponent<SS2Head>();
		headController = head.GetComponent<Head>();
		headController.headInfo = headInfo;
		
		headController.AddTools();
		
		touchController.headReceiver = headController;
		
		// The inspector values are replaced by the spawned head's parts.
		leftEye = headInfo.leftEye;
		rightEye = headInfo.rightEye;
		face = headInfo.headMesh;
		mouth = headInfo.mouth;
		
		backButton.SetActive(false);
		
		StartCoroutine(loadTexture());
	}
	
	IEnumerator loadTexture()
	{
		// hej.png is read from disk only while no texture is cached; later starts reuse the cached
		// one.
		if (SharedGameState.Instance.headTexture == null)
		{	
			string path = Application.persistentDataPath + "/hej.png";
			Debug.Log(" path is " + path);
		    string imagePath = "file:///" + path;
		    WWW www = new WWW(imagePath);
		    yield return www;
		    SharedGameState.Instance.headTexture = www.texture;
			Debug.Log("Loaded texture!");
		}
		
		SetTexture();
		
		StartCoroutine(WaitForUVMapping());
	}
	
	void SetTexture()
	{
		face.renderer.material.mainTexture = SharedGameState.Instance.headTexture;
		headInfo.mouthMesh.renderer.material.mainTexture = SharedGameState.Instance.headTexture;
		headInfo.armsMesh.renderer.material.mainTexture = SharedGameState.Instance.headTexture;
	}
	
	IEnumerator WaitForUVMapping()
	{
		// Polls once per frame end until the head sets didFinish.
		while (!headInfo.didFinish)
		{
			yield return new WaitForEndOfFrame();
		}
		
		didStart = true;
		
		AnimationController.Singleton.headAnimation = headInfo.faceAnimation;
		
		FadeUtility.Singleton.FadeInScene();
		
		yield return new WaitForSeconds(1);
		
		touchController.isEnabled = true;
		backButton.SetActive(true);
	}
	
	void ResetBones()
	{
		// The offset is added to whatever position each part holds at this point of each frame.
		leftEye.transform.localPosition = leftEye.transform.localPosition + SharedGameState.Instance.offsetLeftEye;
		rightEye.transform.localPosition = rightEye.transform.localPosition + SharedGameState.Instance.offsetRightEye;
		mouth.transform.localPosition = mouth.transform.localPosition + SharedGameState.Instance.offsetMouth;
	}
	
	void Update()
	{
		if (Application.platform == RuntimePlatform.Android 
            && Input.GetKeyUp (KeyCode.Escape) ) 
		{ 
	        // The Android back key acts as a click on the back button.
	        backButton.SendMessage("OnClick");
	        return;
	    }
	}
	
	void LateUpdate()
	{
		if (!didStart)
		{
			return;
		}
		
		ResetBones();
	}
}
