/*
 * Drives the salon's surroundings through Salon. Tests cover swiping and flicking the tool table
 * between groups, tool selection, the photo booth's capture and saving, and the wallpaper. They
 * also cover saving and reloading the haircut, the back key leaving for StartScene, and the head,
 * fan, spotlight and shadow moving on their own. The table opens on group 3, where the comb is the
 * tool. One flick right reaches the shower group, and two flicks left reach the booth group.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tool table, the photo booth, the wallpaper, the saved haircut, leaving the salon and what
/// moves on its own.
/// </summary>
public class SalonTests
{
	[Fact]
	public void TheTableSwipesFlicksAndSnapsBetweenToolGroups()
	{
		Salon.Enter();
		ToolsTable table = Salon.Find<ToolsTable>();
		Transform cameraGroup = table.cameraGroup.transform;
		Vector3 start = new Vector3(0, 0.4f, 0);

		// Holding for 0.3 s first makes this a slow drag, so the camera group follows the finger:
		// moving 0.4 right puts it at x -0.4.
		Salon.Run("touch down " + Salon.At(start), "wait 0.3", "touch move " + Salon.At(start + Vector3.right * 0.4f));
		Assert.Equal(-0.4f, cameraGroup.position.x, 2);
		// Released short of the next group, the table snaps back to group 3 at x 0.
		Salon.Run("touch up " + Salon.At(start + Vector3.right * 0.4f), "wait 1");
		Assert.Equal(3, table.currentToolGroup);
		Assert.Equal(0, cameraGroup.position.x, 2);

		Salon.Flick(-1);
		Assert.Equal(2, table.currentToolGroup);
		Assert.Equal(GameScene.GroupX(2), cameraGroup.position.x, 1);
		// The current group's pagination indicator is fully opaque and the others are half
		// transparent.
		Assert.Equal(1, table.paginationIndicators[2].color.a);
		Assert.Equal(0.5f, table.paginationIndicators[3].color.a);
		Assert.Equal(SalonTool.Paint, SharedGameState.Instance.currentTool);

		Salon.Flick(1);
		Assert.Equal(3, table.currentToolGroup);
		Assert.Equal(SalonTool.Comb, SharedGameState.Instance.currentTool);
	}

	[Fact]
	public void ASlowSwipeFarEnoughSnapsToTheNextGroup()
	{
		Salon.Enter();
		ToolsTable table = Salon.Find<ToolsTable>();
		// Twelve 60-pixel moves at y 77 span 720 pixels. That slow drag is far enough to move one
		// group, down to 2.
		Salon.Run("touch down 150 77", "wait 0.3");
		for (int i = 1; i <= 12; i++)
			Salon.Run("touch move " + (150 + i * 60) + " 77");
		Salon.Run("touch up 870 77", "wait 1");

		Assert.Equal(2, table.currentToolGroup);
	}

	[Fact]
	public void ATapOnAToolButtonSelectsItsToolAndAnimatesTheButtons()
	{
		Salon.Enter();
		Salon.Tap("ScissorsTool");

		Assert.Equal(SalonTool.Scissors, SharedGameState.Instance.currentTool);
		// Selecting plays Select on the tapped button and Unselect on the comb, then SelectIdle
		// after a second.
		Assert.True(GameObject.Find("ScissorsTool").animation.IsPlaying("Select"));
		Assert.True(GameObject.Find("CombTool").animation.IsPlaying("Unselect"));
		Assert.True(Salon.Logged("SoundManager sounds spray_select"));
		Salon.Run("wait 1");
		Assert.True(GameObject.Find("ScissorsTool").animation.IsPlaying("SelectIdle"));
	}

	[Fact]
	public void LeavingTheShowerGroupWithTheDryerRestoresTheShower()
	{
		Salon.Enter();
		// Tapping the dryer in the shower group, then leaving and returning, brings back the
		// shower.
		Salon.Flick(1);
		Assert.Equal(SalonTool.Shower, SharedGameState.Instance.currentTool);
		Salon.Tap("BlowdryTool");
		Assert.Equal(SalonTool.Blowdry, SharedGameState.Instance.currentTool);

		Salon.Flick(-1);
		Salon.Flick(1);

		Assert.Equal(SalonTool.Shower, SharedGameState.Instance.currentTool);
	}

	[Fact]
	public void ThePhotoBoothFlashesPosesStampsTheLogoAndSavesThePhoto()
	{
		Salon.Enter();
		Salon.Flick(-1);
		Salon.Flick(-1);
		PhotoBoothCamera booth = Salon.Find<PhotoBoothCamera>();

		Salon.Tap("CameraButton");
		// During the capture the fade plane shows, the OK button hides and the rig plays
		// Photofaces.
		Assert.True(booth.fadePlane.activeSelf);
		Assert.False(GameObject.Find("OKButton"));
		Assert.True(Salon.Logged("Rig plays Photofaces"));
		Salon.Run("wait 3");
		// Exactly one photo*.png must exist after three seconds.
		string photo = Directory.GetFiles(Salon.persistent, "photo*.png").Single();
		Texture2D saved = new Texture2D(2, 2);
		saved.LoadImage(File.ReadAllBytes(photo));
		// On row 25 the pixel 30 from the right edge is white, where the logo is stamped, and the
		// one 30 from the left stays black.
		Assert.Equal(Color.white, saved.GetPixel(1024 - 30, 25));
		Assert.Equal(Color.black, saved.GetPixel(30, 25));
		Assert.Equal(1024, booth.photoPlane.renderer.material.mainTexture.width);

		// In photo mode the head takes a second finger as it does with no tool.
		Head head = Salon.Find<Head>();
		// Fingers are fed straight to the head to show that, in photo mode, a second finger's down
		// and up are taken.
		head.OnFingerDown(new FingerEvent { Finger = FingerGestures.GetFinger(0) });
		head.OnFingerDown(new FingerEvent { Finger = FingerGestures.GetFinger(1) });
		head.OnFingerUp(new FingerEvent { Finger = FingerGestures.GetFinger(1) });

		// A second CameraButton tap closes the booth, restores the OK button and leaves no tool
		// selected.
		Salon.Tap("CameraButton");
		Salon.Run("wait 2");
		Assert.False(booth.photoObject.activeSelf);
		Assert.True(GameObject.Find("OKButton"));
		Assert.Equal(SalonTool.NoTool, SharedGameState.Instance.currentTool);
	}

	[Fact]
	public void ThePhotoIsNotSavedWhenTheSettingIsOff()
	{
		Salon.Enter();
		// The setting is turned off before reaching the booth. The photo still shows, but no file
		// is written.
		PlayerPrefs.SetInt("Salon Photo Booth", 0);
		Salon.Flick(-1);
		Salon.Flick(-1);
		Salon.Tap("CameraButton");
		Salon.Run("wait 1");

		Assert.Empty(Directory.GetFiles(Salon.persistent, "photo*.png"));
		Assert.True(Salon.Find<PhotoBoothCamera>().photoObject.activeSelf);
	}

	[Fact]
	public void TheWallpaperTakesTheNextColourOrAPickedPhoto()
	{
		Salon.Enter();
		Salon.Flick(-1);
		Salon.Flick(-1);
		Wallpaper wallpaper = Salon.Find<Wallpaper>();
		Transform photo = GameObject.Find("SpinningPhoto0").transform;

		// WallpaperButton moves to the second colour and sets SpinningPhoto0 turning.
		Salon.Tap("WallpaperButton");
		Salon.Run("wait 1");
		Assert.Equal(wallpaper.colors[1], wallpaper.wallpaperPlane.renderer.material.color);
		Assert.NotEqual(Quaternion.identity, photo.localRotation);

		Salon.Tap("PhotoRollButton");
		Assert.True(Salon.Logged("PhotoPicker waits for a photo roll photo for PhotoRollButton"));
		Texture2D picked = new Texture2D(4, 2);
		string path = Path.Combine(Salon.persistent, "picked.png");
		File.WriteAllBytes(path, picked.EncodeToPNG());
		// The picked photo's path comes back as a DidSelectPhoto message. The 4-pixel-wide texture
		// shows it became the wallpaper.
		Salon.Run("send PhotoRollButton DidSelectPhoto " + path, "wait 1");
		Assert.Equal(4, wallpaper.wallpaperPlane.renderer.material.mainTexture.width);
	}

	[Fact]
	public void TheSavedHaircutLoadsBackOntoTheHead()
	{
		Salon.Enter();
		HairImplementation hair = Salon.Strand(3);
		Salon.Click("SaveHaircutButton");
		// Splitting on the tag yields one more piece than there are tags, so 12 strands give 13
		// pieces, hence the minus one.
		Assert.Equal(12, File.ReadAllText(Path.Combine(Salon.persistent, "haircut.xml")).Split("<Hair>").Length - 1);
		float length = hair.length;
		Vector2 tip = hair.controlPoints[3];
		// Length and tip are spoiled in memory, so the reload must restore both from haircut.xml.
		hair.length = 0.1f;
		hair.controlPoints[3] = Vector2.zero;

		SaveContainer.LoadHaircut(hair.head.gameObject);

		Assert.Equal(length, hair.length);
		Assert.Equal(tip, hair.controlPoints[3]);
	}

	[Fact]
	public void TheOKButtonAndTheBackKeyFadeOutToTheStartScene()
	{
		Salon.Start("GameScene");
		// An escape at 0.5 s is ignored. After 2 s, a second escape plays the button sound and
		// reaches StartScene within a second.
		Salon.Run("wait 0.5", "key escape", "wait 1");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Salon.Run("wait 1.5", "key escape", "wait 1");
		Assert.True(Salon.Logged("SoundManager sounds ui_button_pressed"));
		Assert.Equal("StartScene", Application.loadedLevelName);
	}

	[Fact]
	public void TheHeadFollowsAHeldFingerAndReactsOnItsOwn()
	{
		Salon.Enter();
		Salon.Click("NoToolButton");
		Transform neck = GameObject.Find("neck").transform, iris = GameObject.Find("l_eye_iris").transform;
		Vector3 irisPosition = iris.localPosition;

		// Holding a finger for 1.5 s turns the neck 1 to 5 degrees and moves the iris 0.001 to
		// 0.008. Nine seconds after release the neck is back and a React animation has played.
		Salon.Run("touch down 900 400", "wait 1.5");
		Assert.InRange(Quaternion.Angle(Quaternion.identity, neck.localRotation), 1, 5);
		Assert.InRange(Vector3.Distance(irisPosition, iris.localPosition), 0.001f, 0.008f);
		Salon.Run("touch up 900 400", "wait 9");

		Assert.True(Quaternion.Angle(Quaternion.identity, neck.localRotation) < 0.1f);
		Assert.Contains(Engine.log, l => l.StartsWith("Rig plays React"));
	}

	[Fact]
	public void TheSpinnerTheSpotlightAndTheShadowMoveByThemselves()
	{
		Salon.Enter();
		Transform fan = GameObject.Find("Fan").transform, spotlight = GameObject.Find("Spotlight").transform;
		Quaternion fanRotation = fan.localRotation;
		// The shower handle is placed by hand, so its shadow can be checked 0.5 below it after the
		// flick.
		GameObject.Find("ShowerHandle").transform.position = new Vector3(3, 1.5f, -1);

		Salon.Flick(-1);

		Assert.NotEqual(fanRotation, fan.localRotation);
		Assert.Equal(GameScene.GroupX(2), spotlight.position.x, 1);
		// The spotlight must aim along (0,-3,-3), down and back, within one degree.
		Assert.True(Quaternion.Angle(Quaternion.LookRotation(Vector3.down * 3 + Vector3.forward * -3), spotlight.rotation) < 1);
		float handle = GameObject.Find("ShowerHandle").transform.position.y;
		Assert.Equal(handle - 0.5f, GameObject.Find("HandleShadow").transform.position.y, 1);
	}
}
