/*
 * Two builders create the face-setup screens in code and fill the fields of their controller
 * components with the objects just made. BuildCreate shares one set of objects between
 * CSFaceController and CSSaveTexture, and the three indicators serve as both pickers and save
 * targets. BuildSetup wires marker, texture, head and head-switching controllers across a Step2
 * group and a Step3 group. It also reads the first three entries of Assets.HeadPrefabs and hides
 * Step3 once it is built.
 */
using UnityEngine;

/// <summary>
/// The older face screens: CreateScene (CS*: photo, markers, zoom, the saved face) and SetupScene
/// (SS*, SS2*: markers, colour sampling, heads, masks and the magnifier).
/// </summary>
public static class FaceScenes
{
	public static void BuildCreate()
	{
		GameObject ui = Make.Object("UIRoot", null);
		CSFaceController face = Make.Object("FaceController", ui).AddComponent<CSFaceController>();
		face.facePhoto = Make.Object("FacePhoto", ui);
		face.step1GUI = Make.Object("Step1GUI", ui);
		face.step2GUI = Make.Object("Step2GUI", ui);
		// Step 2's GUI starts hidden, as does the hood below.
		face.step2GUI.SetActive(false);
		face.faceHolder = Make.Object("FaceHolder", ui);
		face.hood = Make.Object("Hood", ui);
		// A 5 by 4 vertex grid 512 by 512 across, in the same local units under UIRoot as the
		// indicator offsets such as ±60.
		face.hood.AddComponent<MeshFilter>().sharedMesh = Make.Grid(5, 4, 512, 512);
		face.hood.AddComponent<MeshRenderer>();
		face.hood.SetActive(false);
		GameObject indicators = Make.Object("Indicators", ui);
		GameObject leftEye = Make.Object("LeftEye", indicators, new Vector3(-60, 60, 0));
		GameObject rightEye = Make.Object("RightEye", indicators, new Vector3(60, 60, 0));
		GameObject mouth = Make.Object("Mouth", indicators, new Vector3(0, -80, 0));
		// Order is left eye, right eye, mouth; the same three objects go to CSSaveTexture below.
		face.pickers = new GameObject[] { leftEye, rightEye, mouth };

		GameObject touch = Make.Object("TouchController", null);
		touch.AddComponent<CSTouchController>().faceController = face;
		touch.AddComponent<FingerDownDetector>();
		touch.AddComponent<FingerUpDetector>();
		touch.AddComponent<FingerMoveDetector>();

		GameObject buttons = Make.Object("Buttons", ui);
		// One button per direction, named by the enum value, e.g. "ZoomIn"; Make.Widget puts each
		// one on layer 8.
		foreach (ZoomDirection direction in new[] { ZoomDirection.ZoomIn, ZoomDirection.ZoomOut })
		{
			CSZoomButton zoom = Make.Widget<CSZoomButton>(direction.ToString(), buttons, Vector3.zero);
			zoom.zoomDirection = direction;
			zoom.faceController = face;
		}
		Make.Widget<CSLoadImageButton>("LoadImageButton", buttons, Vector3.zero);

		CSSaveTexture save = Make.Object("SaveTexture", ui).AddComponent<CSSaveTexture>();
		save.cameraForScreenshot = Make.Camera("ScreenshotCamera", null, new Vector3(0, 0, -10), 1);
		// Disabled, so Unity does not draw it each frame; it is orthographic with size 1 and sits
		// at z -10.
		save.cameraForScreenshot.enabled = false;
		save.buttons = buttons;
		save.indicators = indicators;
		save.facePhoto = face.facePhoto;
		save.uiRoot = ui;
		save.faceController = face;
		save.leftEye = leftEye;
		save.rightEye = rightEye;
		save.mouth = mouth;
		save.hood = face.hood;
	}

	public static void BuildSetup()
	{
		// The MainCamera tag is what Camera.main looks up.
		Make.Camera("MainCamera", null, new Vector3(0, 0, -10), 1).tag = "MainCamera";
		Make.Object("AnimationController", null).AddComponent<AnimationController>();

		GameObject step2 = Make.Object("Step2", null);
		GameObject step3 = Make.Object("Step3", null);
		GameObject scripts = Make.Object("Scripts", null);
		SSFaceController markers = scripts.AddComponent<SSFaceController>();
		scripts.AddComponent<FingerDownDetector>();
		scripts.AddComponent<FingerUpDetector>();
		scripts.AddComponent<FingerMoveDetector>();
		GameObject indicators = Make.Object("Indicators", step2);
		markers.leftEyeIndicator = Make.Object("LeftEyeIndicator", indicators, new Vector3(-70, 60, 0));
		markers.rightEyeIndicator = Make.Object("RightEyeIndicator", indicators, new Vector3(70, 60, 0));
		markers.mouthIndicator = Make.Object("MouthIndicator", indicators, new Vector3(0, -80, 0));

		SSFaceTextureController texture = scripts.AddComponent<SSFaceTextureController>();
		// The three planes are spread along z at 1, 2 and 3. ColorPlane has no parent, so it stays
		// outside Step2 and is hidden on its own below.
		texture.facePlane = Make.Plane("FacePlane", step2, new Vector3(0, 0, 1));
		texture.renderPlane = Make.Plane("RenderPlane", step2, new Vector3(0, 0, 2));
		texture.renderCamera = Make.Camera("RenderCamera", step2, new Vector3(0, 0, -10), 1);
		// The render camera draws into a 512 by 512 texture with a 24-bit depth buffer instead of
		// the screen.
		texture.renderCamera.targetTexture = new RenderTexture(512, 512, 24);
		texture.colorPlane = Make.Plane("ColorPlane", null, new Vector3(0, 0, 3));
		// Its quad is swapped for a 5 by 4 vertex grid of the same 1 by 1 size.
		texture.colorPlane.GetComponent<MeshFilter>().sharedMesh = Make.Grid(5, 4, 1, 1);
		texture.colorPlane.SetActive(false);
		texture.step2 = step2;
		texture.step3 = step3;

		FaceHolder holder = Make.Object("FaceHolder", step2).AddComponent<FaceHolder>();
		holder.facePlane = texture.facePlane;
		// The markers sit at the depth FaceHolder puts the finger at.
		holder.pickers = new GameObject[] {
			Make.Object("LeftEyePicker", holder.gameObject, new Vector3(-0.3f, 0.2f, 5.95f)),
			Make.Object("RightEyePicker", holder.gameObject, new Vector3(0.3f, 0.2f, 5.95f)),
			Make.Object("MouthPicker", holder.gameObject, new Vector3(0, -0.3f, 5.95f)) };

		GameObject setupHead = Make.Object("SetupHead", step3);
		SSHeadController headController = setupHead.AddComponent<SSHeadController>();
		headController.headMesh = Make.Object("SetupHeadMesh", setupHead);
		SkinnedMeshRenderer skin = headController.headMesh.AddComponent<SkinnedMeshRenderer>();
		skin.sharedMesh = Make.Grid(5, 5, 0.8f, 1.1f);
		// The eye bases' x offsets of ±0.12 and the mouth base's y of -0.2 match the offsets
		// Assets.Head uses under its face bone.
		Make.Object("l_eye_base", setupHead, new Vector3(-0.12f, 0.1f, 0));
		Make.Object("r_eye_base", setupHead, new Vector3(0.12f, 0.1f, 0));
		Make.Object("mouth_base", setupHead, new Vector3(0, -0.2f, 0));

		// Indices 0 to 2 are read below, so this needs at least three heads; an entry is null when
		// Resources.Load finds nothing at its path.
		GameObject[] heads = Assets.HeadPrefabs();
		// HeadHolder sits at x 2 and HeadOffset at x -2, on either side of Step3's origin.
		SSHeadHolder headHolder = Make.Object("HeadHolder", step3, new Vector3(2, 0, 0)).AddComponent<SSHeadHolder>();
		headHolder.head1 = heads[0];
		headHolder.head2 = heads[1];
		headHolder.head3 = heads[2];
		Make.Widget<SSButton>("NextHeadButton", step3, Vector3.zero).targetObject = headHolder.gameObject;

		SS2SwitchHead switchHead = Make.Object("SwitchHead", step3).AddComponent<SS2SwitchHead>();
		switchHead.switchHeadButton = Make.Object("SwitchHeadButton", step3);
		// The switch button starts hidden while the start button shows.
		switchHead.switchHeadButton.SetActive(false);
		switchHead.startGameButton = Make.Object("StartGameButton", step3);
		switchHead.headOffset = Make.Object("HeadOffset", step3, new Vector3(-2, 0, 0));
		switchHead.head1 = heads[0];
		switchHead.head2 = heads[1];
		switchHead.head3 = heads[2];
		switchHead.highlight1 = (Texture)Resources.Load("Textures/head_mask1_heighlight", typeof(Texture2D));
		switchHead.highlight2 = (Texture)Resources.Load("Textures/head_mask2_heighlight", typeof(Texture2D));
		switchHead.highlight3 = (Texture)Resources.Load("Textures/head_mask3_heighlight", typeof(Texture2D));
		switchHead.highlightPlane = Make.Plane("HighlightPlane", step3, Vector3.zero);
		switchHead.maskPlane = Make.Plane("MaskPlane", step3, Vector3.zero);
		// Step3 is hidden only after all its fields are set.
		step3.SetActive(false);
	}
}
