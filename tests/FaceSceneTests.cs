/*
 * Exercises the two face screens through Salon. In CreateScene a photo is loaded, a finger drags
 * the face markers and the zoom buttons scale the photo. Saving there writes the face image,
 * samples the hood's colours, stores the eye offsets and loads GameScene. In SetupScene the render
 * texture is filled with a skin left half and a shade right half. Tests then cover marker
 * dragging, colour sampling into the colour plane, head cycling with masks, and the magnifier.
 * Screen turns a marker's UI position into a touch line by adding 512 and 384, the centre of the
 * screen the touches assume.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The face screens: CreateScene (photo, markers, zoom, saved face) and SetupScene (markers, colour
/// sampling, heads, masks, magnifier).
/// </summary>
public class FaceSceneTests
{
	/// <summary>
	/// These are the photo and render-texture fills: skin is the lower or left half, shade the
	/// upper or right half. A sampled colour therefore shows which half it came from.
	/// </summary>
	static readonly Color skin = new Color(0.8f, 0.6f, 0.4f);
	static readonly Color shade = new Color(0.3f, 0.2f, 0.1f);

	/// <summary>
	/// The screen point of a marker kept in UI units from the screen's centre.
	/// </summary>
	static string Screen(Vector3 ui) { return (512 + ui.x) + " " + (384 + ui.y); }

	/// <summary>
	/// Starts CreateScene, waits 0.1 s, sends LoadFaceImage with a 256-pixel one-colour skin photo,
	/// and returns the scene's controller.
	/// </summary>
	static CSFaceController CreateWithPhoto()
	{
		Salon.Start("CreateScene");
		Salon.Run("wait 0.1", "send FaceController LoadFaceImage " + Salon.Photo("face.png", 256, skin));
		return Salon.Find<CSFaceController>();
	}

	[Fact]
	public void APhotoOrThePlaceholderFaceOpensTheMarkerStep()
	{
		CSFaceController face = CreateWithPhoto();
		Assert.True(face.step2GUI.activeSelf);
		Assert.False(face.step1GUI.activeSelf);
		Assert.True(face.faceHolder.activeSelf);
		// The 256-pixel photo reaches the UITexture at its own width. The placeholder loaded below
		// is 512 wide instead.
		Assert.Equal(256, face.facePhoto.PhotoTexture().width);

		Salon.Start("CreateScene");
		Salon.Run("wait 0.1", "send FaceController LoadPlaceHolderImage");
		Assert.Equal(512, Salon.Find<CSFaceController>().facePhoto.PhotoTexture().width);
	}

	[Fact]
	public void TheNearestMarkerFollowsTheFingerOnlyWithinReach()
	{
		CSFaceController face = CreateWithPhoto();
		Vector3 eye = face.pickers[0].transform.localPosition;
		// The touch starts 5,5 from the eye marker and ends at 25,-5. The marker therefore moves
		// by the finger's delta of 20,-10 rather than jumping under the finger.
		Salon.Run("touch down " + Screen(eye + new Vector3(5, 5, 0)), "touch move " + Screen(eye + new Vector3(25, -5, 0)), "touch up " + Screen(eye + new Vector3(25, -5, 0)));
		Assert.Equal(eye + new Vector3(20, -10, 0), face.pickers[0].transform.localPosition);

		// A drag at screen 900,700, far from every marker, must leave the eye where the first drag
		// put it.
		Salon.Run("touch down 900 700", "touch move 950 720", "touch up 950 720");
		Assert.Equal(eye + new Vector3(20, -10, 0), face.pickers[0].transform.localPosition);
	}

	[Fact]
	public void TheZoomButtonsScaleThePhotoInSteps()
	{
		CSFaceController face = CreateWithPhoto();
		Transform photo = face.facePhoto.transform.GetChild(0);
		Salon.Click("ZoomIn");
		// One ZoomIn gives 370 and two ZoomOuts then give 350. Each step is therefore 10, from a
		// start of 360.
		Assert.Equal(370, photo.localScale.x);
		Salon.Click("ZoomOut");
		Salon.Click("ZoomOut");
		Assert.Equal(350, photo.localScale.x);
	}

	[Fact]
	public void SavingWritesTheFaceSamplesTheHoodStoresTheOffsetsAndOpensTheGame()
	{
		Salon.Start("CreateScene");
		// A 256 by 512 photo, skin below and shade above, gives the hood two colours to sample.
		Salon.Run("wait 0.1", "send FaceController LoadFaceImage " + Salon.Photo("tall.png", 256, 512, skin, shade));
		CSFaceController face = Salon.Find<CSFaceController>();
		Vector3 eye = face.pickers[0].transform.localPosition;
		// The eye marker is dragged 100 UI units up before saving; offsetLeftEye later records
		// that drag.
		Salon.Run("touch down " + Screen(eye), "touch move " + Screen(eye + new Vector3(0, 100, 0)), "touch up " + Screen(eye + new Vector3(0, 100, 0)));
		Mesh hood = face.hood.GetComponent<MeshFilter>().sharedMesh;

		// TakeScreenshot is sent to SaveTexture and given 0.1 s before the hood colours and the
		// saved file are checked.
		Salon.Run("send SaveTexture TakeScreenshot", "wait 0.1");

		Assert.Equal((Color32)skin, hood.colors32[4]);
		Assert.Equal((Color32)shade, hood.colors32[12]);
		// 100 UI units times 1.145, divided by 1024, gives about 0.1118, checked to four decimals.
		Assert.Equal(100 * 1.145f / 1024, SharedGameState.Instance.offsetLeftEye.y, 4);
		Texture2D saved = new Texture2D(2, 2);
		saved.LoadImage(File.ReadAllBytes(Path.Combine(Salon.persistent, "hej.png")));
		// hej.png is saved at 512 by 512, even though the photo was 256 by 512.
		Assert.Equal(512, saved.width);
		Assert.Equal(512, saved.height);
		Salon.Run("wait 1");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(512, SharedGameState.Instance.headTexture.width);
	}

	/// <summary>
	/// Paints the SetupScene render texture pixel by pixel, left half skin and right half shade,
	/// before the 0.1 s wait, so that sampling reads known colours.
	/// </summary>
	static SSFaceController Setup()
	{
		Salon.Start("SetupScene");
		SSFaceTextureController texture = Salon.Find<SSFaceTextureController>();
		RenderTexture render = texture.renderCamera.targetTexture;
		for (int y = 0; y < render.height; y++)
			for (int x = 0; x < render.width; x++)
				render.SetPixel(x, y, x < render.width / 2 ? skin : shade);
		Salon.Run("wait 0.1");
		return Salon.Find<SSFaceController>();
	}

	[Fact]
	public void SetupMarkersFollowTheFingersMove()
	{
		SSFaceController markers = Setup();
		Vector3 mouth = markers.mouthIndicator.transform.localPosition;
		Salon.Run("touch down " + Screen(mouth), "touch move " + Screen(mouth + new Vector3(-10, 15, 0)), "touch up " + Screen(mouth + new Vector3(-10, 15, 0)));
		Assert.Equal(mouth + new Vector3(-10, 15, 0), markers.mouthIndicator.transform.localPosition);
	}

	[Fact]
	public void SamplingColoursTheColourPlaneThenTheHeadFollowsTheMarkers()
	{
		SSFaceController markers = Setup();
		Vector3 eye = markers.leftEyeIndicator.transform.localPosition;
		// Moving the left eye marker 64 UI units right should, after sampling, move l_eye_base
		// left by 64/512 × 1.2 = 0.15.
		Salon.Run("touch down " + Screen(eye), "touch move " + Screen(eye + new Vector3(64, 0, 0)), "touch up " + Screen(eye + new Vector3(64, 0, 0)));
		Transform moved = GameObjectUtilities.FindChildWithName(Salon.Find<SSFaceTextureController>().step3, "l_eye_base").transform;
		Vector3 eyeBase = moved.localPosition;
		Mesh colors = Salon.Find<SSFaceTextureController>().colorPlane.GetComponent<MeshFilter>().sharedMesh;

		Salon.Run("send Scripts OnClick", "wait 0.1");

		// Colour-plane vertices 1 and 9 take the skin half, and vertex 11 takes the shade half.
		Assert.Equal((Color32)skin, colors.colors32[1]);
		Assert.Equal((Color32)skin, colors.colors32[9]);
		Assert.Equal((Color32)shade, colors.colors32[11]);
		Assert.False(GameObject.Find("Indicators"));
		Assert.Equal(eyeBase.x - 64 / 512f * 1.2f, moved.localPosition.x, 4);
		Vector2[] uv = GameObject.Find("SetupHeadMesh").GetComponent<SkinnedMeshRenderer>().sharedMesh.uv;
		Assert.Equal(0.4f + 0.5f, uv[0].x, 4);
	}

	[Fact]
	public void TheSetupHeadsCycleAndSwitchWithTheirMasks()
	{
		Setup();
		// Sending OnClick to Scripts starts the head step, and the first head under HeadHolder is
		// Head1.
		Salon.Run("send Scripts OnClick", "wait 0.1");
		Transform holder = GameObject.Find("HeadHolder").transform;
		Assert.Equal("Head1(Clone)", holder.GetChild(0).name);
		Salon.Click("NextHeadButton");
		Salon.Run("wait 0.1");
		Assert.Equal("Head2(Clone)", holder.GetChild(holder.childCount - 1).name);

		// SetHeadIndex 2 selects Head3, its mask texture and the third highlight, and adds a new
		// Head3 as the last child of headOffset.
		Salon.Run("send SwitchHead SetHeadIndex 2", "wait 0.1");
		SS2SwitchHead switchHead = Salon.Find<SS2SwitchHead>();
		Assert.Equal("Head3", SharedGameState.Instance.currentHead);
		Assert.Equal("head_mask3(Clone)", switchHead.maskPlane.renderer.material.mainTexture.name);
		Assert.Same(switchHead.highlight3, switchHead.highlightPlane.renderer.material.mainTexture);
		Assert.Equal("Head3(Clone)", switchHead.headOffset.transform.GetChild(switchHead.headOffset.transform.childCount - 1).name);

		// Clicking SwitchHead from index 2 goes back to Head1 and the first mask.
		Salon.Click("SwitchHead");
		Assert.Equal("Head1", SharedGameState.Instance.currentHead);
		Assert.Equal("head_mask(Clone)", switchHead.maskPlane.renderer.material.mainTexture.name);
	}

	[Fact]
	public void TheMagnifierShowsWhileAFingerIsDownAndEachTouchMovesTheNearestMarker()
	{
		Salon.Start("SetupScene");
		FaceHolder holder = Salon.Find<FaceHolder>();
		// A touch 0.05 to the right of marker 1 moves that marker under the finger. The magnifier
		// then shows 0.9 above the touch.
		Vector3 near = holder.pickers[1].transform.position + new Vector3(0.05f, 0, 0);
		Salon.Run("touch down " + Salon.At(near), "wait 0.1");
		GameObject picker = GameObject.Find("Picker(Clone)");
		Assert.NotNull(picker);
		Assert.Equal(near.x, holder.pickers[1].transform.position.x, 3);
		Assert.Equal(near.y + 0.9f, picker.transform.position.y, 3);
		Salon.Run("touch up " + Salon.At(near));
		Assert.False(picker.activeSelf);

		// A second touch near marker 2 moves only that marker; marker 1 keeps the height the first
		// touch gave it.
		Vector3 mouth = holder.pickers[2].transform.position + new Vector3(0.05f, 0.05f, 0);
		Salon.Run("touch down " + Salon.At(mouth), "wait 0.1", "touch up " + Salon.At(mouth));
		Assert.Equal(mouth.y, holder.pickers[2].transform.position.y, 3);
		Assert.Equal(near.y, holder.pickers[1].transform.position.y, 3);
	}
}

/// <summary>
/// Test helper that reaches the photo's UITexture under the holder.
/// </summary>
static class FaceSceneExtensions
{
	/// <summary>
	/// The texture of the UITexture widget that CSFaceController adds under the photo holder.
	/// </summary>
	public static Texture PhotoTexture(this GameObject holder)
	{
		return holder.transform.GetChild(0).GetComponent<UITexture>().material.mainTexture;
	}
}
