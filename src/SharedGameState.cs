using UnityEngine;

/// <summary>
/// State shared by every scene. It is a plain object, so it outlives scene loads.
/// </summary>
public class SharedGameState
{
	static SharedGameState instance;
	
	public static SharedGameState Instance {
		get {
			if (instance == null) {
				instance = new SharedGameState();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Raised with the tool that was left whenever currentTool changes.
	/// </summary>
	public event System.Action<SalonTool> ChangedActiveTool;
	
	SalonTool tool = SalonTool.NoTool;
	public SalonTool previousTool = SalonTool.NoTool;
	
	public SalonTool currentTool {
		get { return tool; }
		set {
			if (value == tool) {
				return;
			}
			previousTool = tool;
			tool = value;
			if (ChangedActiveTool != null) {
				ChangedActiveTool(previousTool);
			}
		}
	}
	
	public Color activeColor;
	public Color activeCenterColor1;
	public Color activeCenterColor2;
	public Color activeTipColor;
	
	/// <summary>
	/// Scales how far the head follows the finger; negative while blow-drying.
	/// </summary>
	public float animationMultiplier = 1;
	
	/// <summary>
	/// Screen pixels per UI unit.
	/// </summary>
	public float scale = 1;
	
	/// <summary>
	/// The name of the head prefab under Resources/Heads; the first head until one is chosen.
	/// </summary>
	public string currentHead = "Head1";
	public int currentHeadIndex;
	public bool enableBeard;
	public int mouthIndex;
	public int selectedCameraMode = -1;
	public bool didShowMenu;
	
	public Texture2D headTexture;
	public string currentTexturePath;
	
	public Vector3 offsetLeftEye;
	public Vector3 offsetRightEye;
	public Vector3 offsetMouth;
	
	public Color leftRootColor;
	public Color rightRootColor;
}
