/*
 * Drives the start scenes through the Salon harness: each test begins with Salon.Start, then feeds
 * presses, touches, keys, messages and waits, and checks the engine log, PlayerPrefs,
 * SharedGameState and live scene objects. The play position, the Menu lookup and ChooseAlbum are
 * shared by several tests, and ChooseAlbum leaves the photo picker waiting so a test can answer
 * it. Tests that change static device fields put them back in a finally block.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The intro movie and the menu scene: play, parents' page, photo choice, face steps, head choice.
/// </summary>
public class StartSceneTests
{
	/// <summary>
	/// The play button's position. Press and At take it directly, and the drag test offsets it 0.3
	/// upward.
	/// </summary>
	static readonly Vector3 play = new Vector3(0, -0.3f, 0);

	/// <summary>
	/// Fetched on each call, so an assertion reads whichever controller is present at that moment,
	/// including after a level reload.
	/// </summary>
	static MenuSceneController Menu() { return Salon.Find<MenuSceneController>(); }

	[Fact]
	public void TheIntroPlaysTheMovieForTheScreenThenOpensTheMenu()
	{
		Salon.Start("StartScene");
		// Set before the intro loads. With this density and the default device, the high movie
		// plays.
		Screen.dpi = 320;
		Engine.LoadLevel("IntroScene");
		Salon.Run("wait 0.5");
		Assert.True(Salon.Logged("Playing movie IntroMovieHigh.mp4"));
		Assert.Equal("StartScene", Application.loadedLevelName);
	}

	[Fact]
	public void AKindleGetsTheLowMovieAfterATurn()
	{
		Salon.Start("StartScene");
		// These device fields are static, so the finally block restores them whether or not the
		// assertions pass.
		AndroidJava.Build.MANUFACTURER = "Amazon";
		AndroidJava.Build.MODEL = "KFTT";
		try
		{
			Screen.dpi = 320;
			Engine.LoadLevel("IntroScene");
			Salon.Run("wait 0.5");
			Assert.True(Salon.Logged("Playing movie IntroMovieLow.mp4"));
			// The low-movie device also leaves the screen in portrait.
			Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		}
		finally
		{
			AndroidJava.Build.MANUFACTURER = "Stand-in";
			AndroidJava.Build.MODEL = "Device";
		}
	}

	[Fact]
	public void TheMenuCountsLaunchesRegistersSettingsAsksForARatingAndPlaysItsMusic()
	{
		Salon.Start("StartScene");
		Salon.Run("wait 2.5");
		// The first start stores a launch count of 1, while its tracked event reports count=0; the
		// event lags the stored count by one.
		Assert.Equal(1, PlayerPrefs.GetInt("NumberOfLaunches"));
		// The default of 0 means the check fails if the menu never registers the setting.
		Assert.Equal(1, PlayerPrefs.GetInt("For Parents", 0));
		Assert.True(Salon.Logged("Track event: App Started count=0"));
		Assert.True(Salon.Logged("AppRater dialog after 3 days, reminder after 5 days"));
		Assert.True(Salon.Logged("Settings button shown"));
		Assert.True(Salon.Logged("MenuMusic sounds music_loop"));
		Assert.True(Salon.Find<MenuSceneMusic>().loopMusic.isPlaying);

		// The flag is reset before the reload. The reload then raises the stored count to 2 and
		// logs count=1.
		AndroidJava.TBNativeBinding.didShowMenu = false;
		Engine.LoadLevel("StartScene");
		Assert.Equal(2, PlayerPrefs.GetInt("NumberOfLaunches"));
		Assert.True(Salon.Logged("Track event: App Started count=1"));
	}

	[Fact]
	public void PlayOpensTheCameraChoiceAndBackReturns()
	{
		Salon.Start("StartScene");
		Salon.Press(play);
		Salon.Run("wait 1");
		Assert.True(Menu().backButton.activeSelf);
		Assert.False(Menu().playButton.gameObject.activeSelf);
		Assert.True(Salon.Logged("Character plays Popup"));

		// Escape acts as the back button, reversing the popup and restoring play.
		Salon.Run("key escape", "wait 1");
		Assert.False(Menu().backButton.activeSelf);
		Assert.True(Menu().playButton.gameObject.activeSelf);
		Assert.True(Salon.Logged("Character plays Popdown"));
		Assert.True(Salon.Logged("MenuSceneController sounds ui_button_back"));
	}

	[Fact]
	public void APressThatLeavesThePlayButtonDoesNotPlay()
	{
		Salon.Start("StartScene");
		// The touch goes down on play but is released 0.3 higher, off the button. Such a release
		// must not open the choice.
		Salon.Run("touch down " + Salon.At(play), "touch up " + Salon.At(play + Vector3.up * 0.3f), "wait 1");
		Assert.False(Menu().backButton.activeSelf);
		// The press feedback is undone, leaving the button at unit scale.
		Assert.Equal(Vector3.one, Menu().playButton.transform.localScale);
	}

	[Fact]
	public void TheParentsPageOpensOnlyBehindTheLock()
	{
		Salon.Start("StartScene");
		Salon.Click("ForParentsButton");
		Assert.True(ParentalLock.visible);
		// A refusal still logs a lock impression with unlocks=no, but no browser opens.
		Salon.Run("send ParentalLock Refuse");
		Assert.True(Salon.Logged("Track event: Lock Screen - Impression unlocks=no context=for parents"));
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("Browser opens"));

		Salon.Click("ForParentsButton");
		Salon.Run("send ParentalLock Unlock");
		// Only the prefix is checked, because the language value is appended after it.
		Assert.Contains(Engine.log, l => l.StartsWith("Browser opens http://apps.example/for-parents-hair-salon-me-android/?in_app=true&lang="));
		Assert.True(Salon.Logged("Track event: For Parents - Impression"));
		Assert.False(ParentalLock.visible);
	}

	[Fact]
	public void TheParentsButtonHidesWhenItsSettingIsOff()
	{
		Salon.Start("StartScene");
		// Cleared after start; the 0.1 s wait gives the menu time to move the button 10000 units
		// away.
		PlayerPrefs.SetInt("For Parents", 0);
		Salon.Run("wait 0.1");
		Assert.Equal(Vector3.one * 10000, Menu().forParentsButton.transform.localPosition);
	}

	/// <summary>
	/// Play, then a touch on the album choice: the picker waits.
	/// </summary>
	static void ChooseAlbum()
	{
		Salon.Press(play);
		Salon.Run("wait 1");
		Salon.Press(GameObject.Find("AlbumIndicator").transform.position);
		Salon.Run("wait 2");
	}

	[Fact]
	public void TheAlbumChoiceOpensThePickerAndACancelRestoresTheChoice()
	{
		Salon.Start("StartScene");
		ChooseAlbum();
		// Pressing the album choice sets camera mode 2.
		Assert.Equal(2, SharedGameState.Instance.selectedCameraMode);
		Assert.True(Salon.Logged("AlbumIndicatorPhoto plays Down"));
		Assert.True(Salon.Logged("PhotoPicker waits for a photo for CameraSelection"));
		// The menu music is muted while the picker is open; a cancel restores the volume to 1.
		Assert.Equal(0, Salon.Find<MenuSceneMusic>().loopMusic.volume);
		Assert.False(Menu().backButton.activeSelf);

		Salon.Run("send CameraSelection DidCancelPhoto cancelled", "wait 2");
		Assert.True(Menu().backButton.activeSelf);
		Assert.Equal(1, Salon.Find<MenuSceneMusic>().loopMusic.volume);
		Assert.True(Menu().acceptBackButton);
	}

	[Fact]
	public void WithACameraTheCameraChoiceLaunchesIt()
	{
		Salon.Start("StartScene");
		// One default device is installed, and the scene is reloaded so the menu sees a camera.
		WebCamTexture.devices = new WebCamDevice[1];
		Engine.LoadLevel("StartScene");
		Salon.Press(play);
		Salon.Run("wait 1");
		Salon.Press(GameObject.Find("CameraIndicator").transform.position);
		Salon.Run("wait 2");
		Assert.True(Salon.Logged("CameraLauncher waits for a camera photo for CameraSelection"));
	}

	[Fact]
	public void APickedPhotoNamedByItsHeadOpensTheGameWithThatHeadAndTheMatchedColours()
	{
		Salon.Start("StartScene");
		// Three pairs, then 2. The test expects mouthIndex 2, a right-eye offset of (0.3, 0.4)
		// from the second pair, and the first pair added to the left eye later.
		File.WriteAllText(Path.Combine(Salon.persistent, "info.txt"), "0.1|0.2\n0.3|0.4\n0.5|0.6\n2\n");
		// A 64-pixel photo named 1. The test expects head index 1, and the game scene later
		// reports Head2.
		string photo = Salon.Photo("1.png", 64, new Color(0.8f, 0.6f, 0.5f));
		ChooseAlbum();
		GameObject photoPlane = Salon.Find<StartSceneStep1>().photoPlane;

		// The photo loads two frames after it is picked, the colours are matched a frame later.
		Salon.Run("send CameraSelection DidSelectPhoto " + photo);
		Engine.Frame();
		Assert.Equal(1, SharedGameState.Instance.currentHeadIndex);
		Assert.Equal(2, SharedGameState.Instance.mouthIndex);
		Assert.Equal(64, photoPlane.renderer.material.mainTexture.width);
		Engine.Frame();
		// One frame later, the matched colours are in place, and both checks expect black.
		Assert.Equal(Color.black, GameObject.Find("Step3Mask").GetComponent<MeshFilter>().sharedMesh.colors[0]);
		Assert.Equal(Color.black, SharedGameState.Instance.leftRootColor);

		Salon.Run("wait 1");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("Head2", SharedGameState.Instance.currentHead);
		Assert.Equal("HELLO!", SharedGameState.Instance.headTexture.name);
		Assert.Same(SharedGameState.Instance.headTexture, Salon.Find<SS2Head>().headMesh.renderer.material.mainTexture);
		Assert.True(Salon.Logged("Rig plays BigSmileProjection"));
		Assert.Equal(new Vector3(0.3f, 0.4f, 0), SharedGameState.Instance.offsetRightEye);
		Salon.Run("wait 3");
		// The eye's base position (-0.12, 0.05, 0.28) plus the first pair (0.1, 0.2) gives (-0.02,
		// 0.25, 0.28).
		Assert.Equal(new Vector3(-0.12f + 0.1f, 0.05f + 0.2f, 0.28f), Salon.Find<SS2Head>().leftEye.transform.localPosition);
	}

	[Fact]
	public void ThePlaceholderFaceStartsTheGameToo()
	{
		Salon.Start("StartScene");
		GameObject photoPlane = Salon.Find<StartSceneStep1>().photoPlane;
		// The placeholder texture is 512 wide, and the game starts with no mouth offset.
		Salon.Run("send Step1 LoadPlaceholderImage");
		Assert.Equal(512, photoPlane.renderer.material.mainTexture.width);
		Salon.Run("wait 1");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(Vector3.zero, SharedGameState.Instance.offsetMouth);
	}

	[Fact]
	public void TheHeadChoiceSwitchesHeadsAndTheBeard()
	{
		Salon.Start("StartScene");
		Salon.Run("wait 0.1", "send SelectHead3 OnClick", "wait 0.1");
		Assert.Equal("Head3", SharedGameState.Instance.currentHead);
		Assert.Equal("Head3(Clone)", GameObject.Find("HeadOffset").transform.GetChild(0).name);

		Salon.Run("send ToggleBeard OnClick", "wait 0.1");
		Assert.True(SharedGameState.Instance.enableBeard);
		// With the beard enabled, the head reports 14 hairs.
		Assert.Equal(14, Salon.Find<Head>().hairs.Count);
	}

	[Fact]
	public void ComingBackFromTheGameSkipsToTheCameraChoice()
	{
		Salon.Start("StartScene");
		Engine.LoadLevel("GameScene");
		// Escape from the game returns to the start scene with the camera choice open and the
		// settings button hidden.
		Salon.Run("wait 2", "key escape", "wait 1");
		Assert.Equal("StartScene", Application.loadedLevelName);
		Assert.True(Menu().backButton.activeSelf);
		Assert.False(Menu().playButton.gameObject.activeSelf);
		Assert.True(Salon.Logged("Settings button hidden"));
		Salon.Press(GameObject.Find("AlbumIndicator").transform.position);
		// The mode is checked without a wait, so the press sets mode 2 within the same call.
		Assert.Equal(2, SharedGameState.Instance.selectedCameraMode);
	}
}
