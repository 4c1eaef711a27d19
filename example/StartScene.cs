/*
 * Builds the intro and menu scenes from code. The intro holds only a movie player. Build creates,
 * in order, the camera, fade and music, the three photo steps and their controller, the camera and
 * album choice, the menu controller and its buttons, and then the head choice. Objects are linked
 * by setting each other's fields right after they are created, so anything an object points to
 * must already exist, and that sets the order of the calls. One render texture, made anew by each
 * Build, is shared by step 3, the step controller and the head choice.
 */
using UnityEngine;

/// <summary>
/// The intro movie, and the menu: play, parents' page, camera or album choice, the face steps and
/// the head choice.
/// </summary>
public static class StartScene
{
	public static void BuildIntro()
	{
		Make.Object("MoviePlayer", null).AddComponent<MoviePlayer>();
	}

	/// <summary>
	/// Where the head choice and the face steps keep the photo: a render of the photo plane.
	/// </summary>
	static RenderTexture photoRender;

	public static void Build()
	{
		Make.Camera("MainCamera", null, new Vector3(0, 0, -10), 0.5f).tag = "MainCamera";
		GameObject gui = Make.Object("GUI", null, new Vector3(100, 0, 0));

		Make.Object("AnimationController", null).AddComponent<AnimationController>();
		FadeUtility fade = Make.Object("FadeUtility", null).AddComponent<FadeUtility>();
		fade.sprite = Make.Widget<UISprite>("FadeSprite", gui, Vector3.zero);
		fade.shouldFadeIn = true;

		MenuSceneMusic music = Make.Object("MenuMusic", null).AddComponent<MenuSceneMusic>();
		music.introMusic = Make.Sound(music.gameObject, "music_intro");
		music.loopMusic = Make.Sound(music.gameObject, "music_loop");
		music.loopMusic.loop = true;

		// This must come before Step3 and HeadChoice, because both read this field to give their
		// photo planes a texture. The texture is 512 by 512 with a 24-bit depth buffer.
		photoRender = new RenderTexture(512, 512, 24);
		// Step 3 is built before step 2 because Step2 takes it and keeps its game object.
		StartSceneStep3 step3 = Step3();
		GameObject photo = Make.Plane("Step1Photo", null, new Vector3(0, 0, 1));
		StartSceneStep1 step1 = Make.Object("Step1", null).AddComponent<StartSceneStep1>();
		step1.photoPlane = photo;
		step1.guiHolder = Make.Object("Step1GUI", gui);
		step1.loadingGUI = Make.Object("Loading", gui);
		step1.loadingGUI.SetActive(false);
		StartSceneStep2 step2 = Step2(gui, photo, step3);

		StepController steps = Make.Object("Steps", null).AddComponent<StepController>();
		// The two arrays are index-matched: entry 0 is step 1's object and its GUI holder, entry 1
		// is step 2's and entry 2 is step 3's.
		steps.steps = new GameObject[] { step1.gameObject, step2.gameObject, step3.gameObject };
		steps.guiHolders = new GameObject[] { step1.guiHolder, step2.guiHolder, step3.guiHolder };
		steps.nextButton = Make.Object("NextButton", gui);
		steps.backButton = Make.Object("StepBackButton", gui);
		steps.renderTexture = photoRender;
		steps.step3 = step3;
		// Step 1 and the controller point at each other, so this back link can only be set once
		// the controller exists.
		step1.stepController = steps;

		GameObject cameraHolder = Make.Object("CameraHolder", null);
		Make.Clips(cameraHolder, 0.5f, "PlayToSelect", "ConfirmSelect");
		MenuSceneCameraSelection selection = Make.Object("CameraSelection", cameraHolder).AddComponent<MenuSceneCameraSelection>();
		selection.gameObject.AddComponent<FingerDownDetector>();
		selection.cameraHolder = cameraHolder;
		selection.step1 = step1;
		GameObject cameraChoice = Make.Object("CameraChoice", cameraHolder, new Vector3(-0.3f, 0, 0));
		cameraChoice.AddComponent<DisappearIfNoCamera>();
		// The camera choice gets mode 1 and the album choice mode 2. Each indicator gets its own
		// collider, press sound, circle animation and photo plane.
		selection.cameraButton = Indicator(cameraChoice, "CameraIndicator", 1);
		GameObject albumChoice = Make.Object("AlbumChoice", cameraHolder, new Vector3(0.3f, 0, 0));
		albumChoice.AddComponent<AlbumButtonHolder>();
		selection.photoRollButton = Indicator(albumChoice, "AlbumIndicator", 2);

		GameObject controllerObject = Make.Object("MenuSceneController", null);
		MenuSceneController menu = controllerObject.AddComponent<MenuSceneController>();
		menu.cameraHolder = cameraHolder;
		menu.cameraSelection = selection;
		// The selection and the menu controller point at each other, so this link waits until the
		// menu controller is made.
		selection.menuSceneController = menu;
		menu.playButtonSound = Make.Sound(controllerObject, "UI/ui_button_pressed");
		menu.backButtonSound = Make.Sound(controllerObject, "UI/ui_button_back");
		menu.character = Make.Object("Character", null, new Vector3(0.4f, -0.3f, 0));
		Make.Clips(menu.character, 0.5f, "Popup", "Popdown");

		GameObject play = Make.Object("PlayButton", null, new Vector3(0, -0.3f, 0));
		Make.Box(play, new Vector3(0.3f, 0.15f, 0.1f));
		play.AddComponent<FingerDownDetector>();
		play.AddComponent<FingerUpDetector>();
		menu.playButton = play.AddComponent<ColliderButton>();
		// The play button gets a box collider and both finger detectors, and its ColliderButton
		// reports to the menu controller.
		menu.playButton.delegateObject = menu;

		menu.backButton = Make.Object("BackButton", gui, new Vector3(-0.6f, 0.4f, 0));
		menu.backButton.AddComponent<BackNextButton>().menuSceneController = menu;
		// This must follow the back button's creation above, since the selection is given the same
		// object the menu controller holds.
		selection.backButton = menu.backButton;
		menu.forParentsButton = Make.Object("ForParentsButton", gui, new Vector3(0.6f, 0.4f, 0));
		menu.forParentsButton.AddComponent<ForParentsButton>().menuSceneController = menu;

		MenuSceneCreateCharacterButton create = Make.Object("CreateCharacter", gui).AddComponent<MenuSceneCreateCharacterButton>();
		create.menuSceneController = menu;
		create.step1 = step1;
		// This shares the step controller's array instance rather than making a copy.
		create.guiHolders = steps.guiHolders;
		Make.Object("Step1CameraButton", step1.guiHolder).AddComponent<StartSceneStep1CameraButton>().receiver = step1;
		Make.Object("Step1PhotorollButton", step1.guiHolder).AddComponent<StartSceneStep1PhotorollButton>().receiver = step1;

		HeadChoice(gui);
	}

	/// <summary>
	/// Builds one choice under holder: a 0.25 square box, a press sound, and an indicator whose
	/// circle plane carries an AnimateSpriteSheet. The mode is stored unchanged as cameraMode.
	/// </summary>
	static MenuSceneCameraIndicator Indicator(GameObject holder, string name, int mode)
	{
		GameObject g = Make.Object(name, holder);
		Make.Box(g, new Vector3(0.25f, 0.25f, 0.1f));
		Make.Sound(g, "UI/ui_button_pressed");
		MenuSceneCameraIndicator indicator = g.AddComponent<MenuSceneCameraIndicator>();
		indicator.cameraMode = mode;
		indicator.indicatorCircle = Make.Plane(name + "Circle", g, Vector3.zero).AddComponent<AnimateSpriteSheet>();
		indicator.photoPlane = Make.Object(name + "Photo", g);
		Make.Clips(indicator.photoPlane, 0.3f, "Down", "Up");
		return indicator;
	}

	static StartSceneStep2 Step2(GameObject gui, GameObject photo, StartSceneStep3 step3)
	{
		StartSceneStep2 step2 = Make.Object("Step2", null).AddComponent<StartSceneStep2>();
		step2.gameObject.AddComponent<FingerDownDetector>();
		step2.gameObject.AddComponent<FingerUpDetector>();
		step2.guiHolder = Make.Object("Step2GUI", gui);
		step2.photoPlane = photo;
		step2.step3 = step3.gameObject;
		// The markers are children of a holder at z 0.5. The two eye markers mirror each other at
		// x -0.1 and 0.1, above the mouth marker at y -0.15.
		step2.indicatorsHolder = Make.Object("Markers", null, new Vector3(0, 0, 0.5f));
		step2.leftEyeIndicator = Make.Object("LeftEyeMarker", step2.indicatorsHolder, new Vector3(-0.1f, 0.05f, 0));
		step2.rightEyeIndicator = Make.Object("RightEyeMarker", step2.indicatorsHolder, new Vector3(0.1f, 0.05f, 0));
		step2.mouthIndicator = Make.Object("MouthMarker", step2.indicatorsHolder, new Vector3(0, -0.15f, 0));
		step2.dragIndicator = Make.Object("DragIndicator", null, new Vector3(0, 0, 0.4f));
		step2.dragIndicator.SetActive(false);
		// The steps never show page 1, so the marker step never runs.
		step2.gameObject.SetActive(false);
		return step2;
	}

	/// <summary>
	/// A plane with a mesh of 20 vertices, as the colour matcher colours them.
	/// </summary>
	static GameObject Mask(string name, GameObject parent)
	{
		GameObject mask = Make.Plane(name, parent, Vector3.zero);
		mask.GetComponent<MeshFilter>().sharedMesh = Make.Grid(5, 4, 1, 1);
		return mask;
	}

	/// <summary>
	/// Reads photoRender, so it may only be called after Build has set that field. The step is
	/// created inactive.
	/// </summary>
	static StartSceneStep3 Step3()
	{
		StartSceneStep3 step3 = Make.Object("Step3", null).AddComponent<StartSceneStep3>();
		step3.guiHolder = Make.Object("Step3GUI", step3.gameObject);
		step3.maskPlane = Mask("Step3Mask", step3.gameObject);
		step3.maskHighlightPlane = Make.Plane("Step3Highlight", step3.gameObject, Vector3.zero);
		step3.photoPlane = Make.Plane("RenderPlane", step3.gameObject, Vector3.zero);
		// Setting the shared material's texture changes it for every renderer that uses that
		// material.
		step3.photoPlane.renderer.sharedMaterial.mainTexture = photoRender;
		step3.renderTexture = photoRender;
		step3.heads = Assets.HeadPrefabs();
		Make.Object("HeadHolder", step3.gameObject).AddComponent<StartSceneStep3HeadHolder>();
		step3.gameObject.SetActive(false);
		return step3;
	}

	/// <summary>
	/// Builds the head choice at z 2. It makes one select button per head, each given its index,
	/// and loads a mask and a highlight texture per index.
	/// </summary>
	static void HeadChoice(GameObject gui)
	{
		StartSceneHeadController heads = Make.Object("HeadChoice", null, new Vector3(0, 0, 2)).AddComponent<StartSceneHeadController>();
		heads.heads = Assets.HeadPrefabs();
		heads.maskTextures = new Texture[3];
		heads.highlightTextures = new Texture[3];
		for (int i = 0; i < 3; i++)
		{
			// Texture names count from 1 while indexes count from 0, so i = 0 loads
			// Textures/head_mask1 and Textures/head_mask1_heighlight.
			heads.maskTextures[i] = (Texture)Resources.Load("Textures/head_mask" + (i + 1), typeof(Texture2D));
			heads.highlightTextures[i] = (Texture)Resources.Load("Textures/head_mask" + (i + 1) + "_heighlight", typeof(Texture2D));
			SelectHeadButton select = Make.Widget<SelectHeadButton>("SelectHead" + (i + 1), gui, Vector3.zero);
			select.headHolder = heads;
			select.headIndex = i;
		}
		heads.headOffset = Make.Object("HeadOffset", heads.gameObject);
		heads.maskPlane = Mask("HeadMask", heads.gameObject);
		heads.highlightPlane = Make.Plane("HeadHighlight", heads.gameObject, Vector3.zero);
		heads.photoPlane = Make.Plane("HeadPhoto", heads.gameObject, Vector3.zero);
		heads.photoPlane.renderer.sharedMaterial.mainTexture = photoRender;
		heads.renderTexture = photoRender;
		Make.Widget<ToggleBeardButton>("ToggleBeard", gui, Vector3.zero).headHolder = heads;
	}
}
