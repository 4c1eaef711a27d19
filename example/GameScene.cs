/*
 * Build assembles the salon scene and wires its controllers to each other. It creates the rotated
 * camera group, a GUI placed far off at x 100 with its own camera, the game, fade and animation
 * controllers, the object pool, the tools table with five groups along x, the touch controller and
 * a few free-standing pieces. Each helper builds one kind of piece and returns its component for
 * Build to wire. Build reads Assets.dropParticle, cutoff, shampooParticle and accessories, so
 * Assets.Register's delegate must have run first. Colliders of the accessory boxes and spray-can
 * wheels are gathered in one list that becomes ToolsTable.ignoreColliders.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The salon: the camera group that the head joins, the tools table with its five groups, the GUI,
/// the photo booth, the wallpaper, the shower and the pieces that move by themselves.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Where each tool group sits along the table, the first on the screen's left; the camera group
	/// starts over group 3.
	/// </summary>
	public static float GroupX(int group) { return (3 - group) * 3f; }

	public static void Build()
	{
		// The camera looks at the head's face from +z, so the screen's right is the world's -x.
		GameObject cameraGroup = Make.Object("CameraGroup", null);
		// Turned 180° about y, the camera's local (0, 1.2, -5) lands at world (0, 1.2, 5), looking
		// back toward -z.
		cameraGroup.transform.localRotation = Quaternion.Euler(0, 180, 0);
		Make.Camera("MainCamera", cameraGroup, new Vector3(0, 1.2f, -5), 1).tag = "MainCamera";

		// At x 100 the GUI and its camera sit well away from the table groups, which span x -3 to
		// 9.
		GameObject gui = Make.Object("GUI", null, new Vector3(100, 0, 0));
		Camera guiCamera = Make.Camera("GUICamera", gui, new Vector3(0, 0, -10), 1);

		GameObject scripts = Make.Object("AnimationController", null);
		AnimationController animationController = scripts.AddComponent<AnimationController>();

		FadeUtility fade = Make.Object("FadeUtility", null).AddComponent<FadeUtility>();
		fade.sprite = Make.Widget<UISprite>("FadeSprite", gui, Vector3.zero);

		GameObject okButton = Make.Object("OKButton", gui, new Vector3(-1.15f, 0.85f, 0));
		// Layer 8 is the layer Make.Widget gives the other GUI pieces.
		okButton.layer = 8;
		okButton.AddComponent<GSOKButton>();
		Make.Box(okButton, new Vector3(0.2f, 0.2f, 0.1f));

		GameObject controller = Make.Object("GameController", null);
		GameController gameController = controller.AddComponent<GameController>();
		gameController.cameraGroup = cameraGroup;
		gameController.backButton = okButton;
		gameController.animationController = animationController;

		GameObject saveButton = Make.Object("SaveHaircutButton", gui, new Vector3(1.15f, 0.85f, 0));
		saveButton.layer = 8;
		saveButton.AddComponent<GSSaveHaircutButton>().gameController = gameController;
		Make.Box(saveButton, new Vector3(0.2f, 0.2f, 0.1f));

		// One GSToolButton per SalonTool value, named like "ScissorsButton", all at y -0.9. Comb
		// and Paint are skipped and get their own button classes next.
		foreach (SalonTool tool in System.Enum.GetValues(typeof(SalonTool)))
			if (tool != SalonTool.Comb && tool != SalonTool.Paint)
				Make.Widget<GSToolButton>(tool + "Button", gui, new Vector3(0, -0.9f, 0)).hairTool = tool;
		Make.Widget<GSCombButton>("CombButton", gui, new Vector3(0, -0.9f, 0));
		GSPaintButton paint = Make.Widget<GSPaintButton>("PaintButton", gui, new Vector3(0, -0.9f, 0));
		// Four shades for the paint button, from darkest to lightest.
		paint.color1 = new Color(0.6f, 0, 0.8f);
		paint.color2 = new Color(0.7f, 0.1f, 0.9f);
		paint.color3 = new Color(0.8f, 0.3f, 1);
		paint.color4 = new Color(1, 0.6f, 1);

		GameObject pool = Make.Object("Pool", null);
		ObjectPool objectPool = pool.AddComponent<ObjectPool>();
		objectPool.objectPrefabs = new GameObject[] { Assets.dropParticle, Assets.cutoff, Assets.shampooParticle };
		// Paired by index with objectPrefabs: 5 drops, 10 cutoffs and 40 shampoo foams, so both
		// arrays must keep the same length and order.
		objectPool.amountToBuffer = new int[] { 5, 10, 40 };

		GameObject table = Make.Object("Table", null, new Vector3(3, 0.4f, 1));
		// At 20 wide and centred at x 3, the collider covers x -7 to 13, past every group
		// position.
		BoxCollider tableCollider = Make.Box(table, new Vector3(20, 0.5f, 0.1f));
		GameObject allTools = Make.Object("AllTools", null);
		ColorWheel colorWheel = allTools.AddComponent<ColorWheel>();
		List<Collider> ignore = new List<Collider>();

		// GroupX puts the groups at x 9, 6, 3, 0 and -3 for indices 0 to 4.
		GameObject[] groups = new GameObject[5];
		for (int i = 0; i < groups.Length; i++)
			groups[i] = Make.Object("Group" + i, allTools, new Vector3(GroupX(i), 0, 0));

		AccessoryGroup accessoryGroup = groups[0].AddComponent<AccessoryGroup>();
		accessoryGroup.tools = new GameObject[0];
		accessoryGroup.accessoryBoxes = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// The two boxes sit at local x 0.6 and -0.6, and each box collider joins the ignore
			// list.
			GameObject box = Make.Object("AccessoryBox" + i, groups[0], new Vector3(0.6f - i * 1.2f, 0.45f, 1.1f));
			ignore.Add(Make.Box(box, new Vector3(0.5f, 0.4f, 0.1f)));
			AccessoryBox accessoryBox = box.AddComponent<AccessoryBox>();
			// Box 0 offers the bow; box 1 offers the glasses and the hat.
			accessoryBox.accessoryPrefabs = i == 0 ? new GameObject[] { Assets.accessories[0] } : new GameObject[] { Assets.accessories[1], Assets.accessories[2] };
			accessoryBox.spawnNode = Make.Object("Spawn", box, new Vector3(0, 0.15f, 0));
			accessoryGroup.accessoryBoxes[i] = box;
		}

		ToolGroup photoGroup = groups[1].AddComponent<ToolGroup>();
		PhotoBoothCamera booth = PhotoBooth();
		// Slots here are 0 to 3, which Button turns into local x 0.9, 0.64, 0.38 and 0.12.
		CameraButton cameraButton = Button<CameraButton>(groups[1], "CameraButton", 0, SalonTool.Photo);
		cameraButton.photoBoothCamera = booth;
		Wallpaper wallpaper = WallpaperPiece();
		WallpaperButton wallpaperButton = Button<WallpaperButton>(groups[1], "WallpaperButton", 1, SalonTool.NoTool);
		wallpaperButton.wallpaper = wallpaper;
		SpinningPhoto spinner = wallpaperButton.gameObject.AddComponent<SpinningPhoto>();
		spinner.photos = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Three photos stacked 0.1 apart on y, with multipliers 1, 2 and 3.
			spinner.photos[i] = Make.Object("SpinningPhoto" + i, wallpaperButton.gameObject, new Vector3(0, 0.1f * i, 0));
			spinner.multipliers[i] = i + 1;
		}
		PhotoRollButton photoRoll = Button<PhotoRollButton>(groups[1], "PhotoRollButton", 2, SalonTool.NoTool);
		photoRoll.wallpaper = wallpaper;
		// The roll button draws on the same plane the wallpaper owns.
		photoRoll.backgroundMesh = wallpaper.wallpaperPlane;
		photoRoll.loadingGUI = Make.Object("Loading", gui);
		ToolButton shirtButton = Button<ToolButton>(groups[1], "TShirtTool", 3, SalonTool.TShirt);
		photoGroup.tools = new GameObject[] { cameraButton.gameObject, wallpaperButton.gameObject, photoRoll.gameObject, shirtButton.gameObject };
		photoGroup.setNoToolOnEnter = true;

		ToolGroupSpraycans sprayGroup = groups[2].AddComponent<ToolGroupSpraycans>();
		// One 64 by 64 gradient texture is shared by both cans' wheels.
		Texture2D colors = Make.ColorTexture(64);
		sprayGroup.sprayCan1 = SprayCan(groups[2], "SprayCan1", 0, colorWheel, colors, false, ignore);
		sprayGroup.sprayCan2 = SprayCan(groups[2], "SprayCan2", 1, colorWheel, colors, true, ignore);
		// Each can holds a reference to the other, and can 1 starts selected.
		sprayGroup.sprayCan1.otherColorWheel = sprayGroup.sprayCan2;
		sprayGroup.sprayCan2.otherColorWheel = sprayGroup.sprayCan1;
		sprayGroup.sprayCan1.isSelected = true;
		colorWheel.can1 = sprayGroup.sprayCan1;
		colorWheel.can2 = sprayGroup.sprayCan2;
		sprayGroup.colorWheel1 = Button<ToolColorWheel>(groups[2], "ColorWheelButton1", 2, SalonTool.ColorWheel);
		sprayGroup.colorWheel2 = Button<ToolColorWheel>(groups[2], "ColorWheelButton2", 3, SalonTool.ColorWheel);
		// Paint cans in slots 4 and 5 land at local x -0.14 and -0.40.
		ToolButtonPaint blue = Button<ToolButtonPaint>(groups[2], "PaintCanBlue", 4, SalonTool.Paint);
		blue.color1 = new Color(0, 0, 0.6f);
		blue.color2 = new Color(0, 0.2f, 0.8f);
		blue.color3 = new Color(0.1f, 0.4f, 1);
		blue.color4 = new Color(0.5f, 0.8f, 1);
		ToolButtonPaint green = Button<ToolButtonPaint>(groups[2], "PaintCanGreen", 5, SalonTool.Paint);
		green.color1 = new Color(0, 0.5f, 0);
		green.color2 = new Color(0.1f, 0.6f, 0.1f);
		green.color3 = new Color(0.2f, 0.8f, 0.2f);
		green.color4 = new Color(0.6f, 1, 0.6f);
		sprayGroup.tools = new GameObject[] { sprayGroup.sprayCan1.gameObject, sprayGroup.sprayCan2.gameObject,
			sprayGroup.colorWheel1.gameObject, sprayGroup.colorWheel2.gameObject, blue.gameObject, green.gameObject };

		ToolGroup hairGroup = groups[3].AddComponent<ToolGroup>();
		SalonTool[] hairTools = { SalonTool.Comb, SalonTool.Scissors, SalonTool.Grow, SalonTool.Curl,
			SalonTool.Frizz, SalonTool.Straighten, SalonTool.Shave, SalonTool.Razor };
		hairGroup.tools = new GameObject[hairTools.Length];
		// Eight hair tools use slots 0 to 7, reaching x 0.9 - 7 × 0.26 = -0.92 for the last one.
		// Names follow the tool, like "ScissorsTool".
		for (int i = 0; i < hairTools.Length; i++)
			hairGroup.tools[i] = Button<ToolButton>(groups[3], hairTools[i] + "Tool", i, hairTools[i]).gameObject;

		ToolGroupShower showerGroup = groups[4].AddComponent<ToolGroupShower>();
		SalonTool[] showerTools = { SalonTool.Shower, SalonTool.Shampoo, SalonTool.Blowdry };
		showerGroup.tools = new GameObject[showerTools.Length];
		for (int i = 0; i < showerTools.Length; i++)
			showerGroup.tools[i] = Button<ToolButton>(groups[4], showerTools[i] + "Tool", i, showerTools[i]).gameObject;
		ShowerPieces(groups[4]);

		GameObject selectionCircle = Make.Object("SelectionCircle", null, new Vector3(0, 0.4f, 1.2f));
		ToolsTable toolsTable = table.AddComponent<ToolsTable>();
		toolsTable.tableCollider = tableCollider;
		toolsTable.cameraGroup = cameraGroup;
		toolsTable.planeBase = table;
		toolsTable.selectionCircle = selectionCircle;
		// Listed in the same order as groups, so index i is at GroupX(i). There is one pagination
		// sprite per group, placed from x -0.2 to 0.2 in steps of 0.1.
		toolsTable.toolGroups = new ToolGroup[] { accessoryGroup, photoGroup, sprayGroup, hairGroup, showerGroup };
		toolsTable.ignoreColliders = ignore.ToArray();
		toolsTable.paginationIndicators = new UISprite[groups.Length];
		for (int i = 0; i < groups.Length; i++)
			toolsTable.paginationIndicators[i] = Make.Widget<UISprite>("Page" + i, gui, new Vector3(-0.2f + i * 0.1f, -0.95f, 0));

		GameObject touch = Make.Object("TouchController", null);
		TouchController touchController = touch.AddComponent<TouchController>();
		touch.AddComponent<FingerDownDetector>();
		touch.AddComponent<FingerUpDetector>();
		touch.AddComponent<FingerMoveDetector>();
		touchController.guiCamera = guiCamera;
		touchController.toolsTable = toolsTable;
		gameController.touchController = touchController;

		// A child of the camera group, so it moves with the group; after the 180° turn its local z
		// -0.25 becomes world z 0.25.
		GameObject shirt = Make.Object("TShirt", cameraGroup, new Vector3(0, 0.3f, -0.25f));
		TShirt tShirt = shirt.AddComponent<TShirt>();
		tShirt.shirtHolder = Make.Plane("Shirt", shirt, Vector3.zero);
		tShirt.colors = new Color[] { Color.red, Color.blue, Color.green, Color.yellow };

		ObjectSpinner fan = Make.Object("Fan", null, new Vector3(-1.2f, 2, -1)).AddComponent<ObjectSpinner>();
		fan.axle = new Vector3(0, 0, 90);
		Make.Object("Spotlight", null, new Vector3(0, 3, 3)).AddComponent<CameraFollow>().targetObject = cameraGroup;
	}

	/// <summary>
	/// A tool button on the table of its group, at slot index, with the Select and Unselect clips.
	/// </summary>
	static T Button<T>(GameObject group, string name, int slot, SalonTool tool) where T : ToolButton
	{
		// Slot 0 is at local x 0.9, and each further slot steps 0.26 lower in x.
		GameObject g = Make.Object(name, group, new Vector3(0.9f - slot * 0.26f, 0.4f, 1.1f));
		Make.Box(g, new Vector3(0.22f, 0.22f, 0.1f));
		// Select and Unselect play once and their Idle partners loop, per the * rule in
		// Make.Clips. The child Node gets its own once-only Select and Unselect.
		Make.Clips(g, 0.3f, "Select", "SelectIdle*", "Unselect", "UnselectIdle*");
		T button = g.AddComponent<T>();
		button.tool = tool;
		button.toolGroupAnimationNode = g;
		button.toolNode = Make.Object("Node", g);
		Make.Clips(button.toolNode, 0.3f, "Select", "Unselect");
		// Every button made here, whatever its tool, gets the same select sound name.
		button.selectSound = "spray_select";
		return button;
	}

	/// <summary>
	/// Makes a Paint-tool button and, at the scene root, its colour wheel. The wheel's x is the
	/// group's world x minus 0.75, so group 2 at x 3 gives 2.25.
	/// </summary>
	static ToolButtonColorWheel SprayCan(GameObject group, string name, int slot, ColorWheel colorWheel, Texture2D colors, bool flipped, List<Collider> ignore)
	{
		ToolButtonColorWheel can = Button<ToolButtonColorWheel>(group, name, slot, SalonTool.Paint);
		can.colorWheel = colorWheel;
		can.flipped = flipped;
		// flipped picks the starting colour: blue for the second can, red for the first.
		can.startColor = flipped ? Color.blue : Color.red;
		can.colorMesh = Make.Plane("ColorMesh", can.gameObject, Vector3.zero);
		can.colorDot = Make.Plane("ColorDot", can.gameObject, Vector3.zero);
		can.popupNode = Make.Object("Popup", can.gameObject);
		Make.Clips(can.popupNode, 0.3f, "Popup", "Popdown");
		GameObject wheel = Make.Object(name + "Wheel", null, new Vector3(group.transform.position.x - 0.75f, 1.5f, 1.5f));
		can.colorCollider = Make.Box(wheel, new Vector3(1, 0.5f, 0.05f));
		// The wheel's collider joins the table's ignore list.
		ignore.Add(can.colorCollider);
		can.textureHolder = Make.Plane("Texture", wheel, Vector3.zero);
		// Make.Plane gives each plane its own material, so setting its texture changes only this
		// wheel.
		can.textureHolder.renderer.sharedMaterial.mainTexture = colors;
		can.colorMarker = Make.Object("Marker", wheel, Vector3.zero);
		return can;
	}

	static PhotoBoothCamera PhotoBooth()
	{
		GameObject g = Make.Object("PhotoBooth", null);
		PhotoBoothCamera booth = g.AddComponent<PhotoBoothCamera>();
		// Placed and turned like the main camera in world space, at (0, 1.2, 5) facing -z. The
		// flash plane and the photo sit in front of it at z 4 and 3.5.
		booth.screenshotCamera = Make.Camera("PhotoCamera", g, new Vector3(0, 1.2f, 5), 1);
		booth.screenshotCamera.transform.localRotation = Quaternion.Euler(0, 180, 0);
		booth.fadePlane = Make.Plane("Flash", g, new Vector3(0, 1.2f, 4));
		booth.photoObject = Make.Object("Photo", g, new Vector3(0, 1.2f, 3.5f));
		Make.Clips(booth.photoObject, 0.5f, "PhotoEnter", "PhotoExit");
		booth.photoPlane = Make.Plane("PhotoPlane", booth.photoObject, Vector3.zero);
		booth.photoObject.SetActive(false);
		return booth;
	}

	static Wallpaper WallpaperPiece()
	{
		// At z -3, the wallpaper is on the far side of the origin from the cameras at z 5.
		GameObject g = Make.Object("Wallpaper", null, new Vector3(0, 1.2f, -3));
		Wallpaper wallpaper = g.AddComponent<Wallpaper>();
		Make.Clips(g, 0.4f, "RollUp", "RollDown");
		wallpaper.wallpaperPlane = Make.Plane("WallpaperPlane", g, Vector3.zero);
		wallpaper.photoMaterial = Make.Material("Unlit/Texture", Color.white, null);
		wallpaper.coloredBackgroundMaterial = Make.Material("Unlit/Color", Color.white, null);
		wallpaper.colors = new Color[] { new Color(1, 0.8f, 0.8f), new Color(0.8f, 1, 0.8f), new Color(0.8f, 0.8f, 1), Color.white };
		return wallpaper;
	}

	static void ShowerPieces(GameObject group)
	{
		// Group 4 sits at x -3, so the attachment lands at -4.2 and the handle and its shadow at
		// -3.9.
		float x = group.transform.position.x;
		GameObject attachment = Make.Object("HoseAttachment", null, new Vector3(x - 1.2f, 0.3f, 1.2f));
		GameObject handle = Make.Object("ShowerHandle", null, new Vector3(x - 0.9f, 0.7f, 1.2f));
		ShowerHandle showerHandle = handle.AddComponent<ShowerHandle>();
		showerHandle.waterParticle = Make.Particles(Make.Object("Water", handle), 1, true);
		// The hose object starts at the handle's world position, and the handle serves as both
		// showerHandle and showerPosition.
		GameObject hoseObject = Make.Object("ShowerHose", null, handle.transform.position);
		hoseObject.AddComponent<LineRenderer>();
		ShowerHose hose = hoseObject.AddComponent<ShowerHose>();
		hose.hoseAttachment = attachment;
		hose.showerHandle = handle;
		hose.showerPosition = handle;
		hose.controlPoints = new Vector2[] { new Vector2(0.3f, -0.4f), new Vector2(0.2f, -0.3f), new Vector2(0.1f, -0.15f), Vector2.zero };
		hose.particleSystems = new ParticleSystem[] { showerHandle.waterParticle };
		GameObject shadow = Make.Object("HandleShadow", null, new Vector3(x - 0.9f, 0.2f, 1.1f));
		ShadowProjectorPositions projector = Make.Object("ShadowProjector", null).AddComponent<ShadowProjectorPositions>();
		projector.shadow = shadow;
		projector.tool = handle;
		projector.offset = -0.5f;
	}
}
