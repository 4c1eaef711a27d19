using UnityEngine;

/// <summary>
/// The razor shaves to the skin: touched strands become shaved and razored.
/// </summary>
public class ToolRazor : ToolShave {

	protected override string Sound {
		get { return SoundClip.RazorAction; }
	}

	public override void FingerDown (Vector3 position)
	{
		AnimationController.Singleton.PlayRazorAnimation();
		SoundManager.Instance.PlayUnique(Sound, true);
	}
	
	protected override bool IsDone (HairImplementation hair)
	{
		return hair.razored;
	}
	
	protected override void Shave (HairImplementation hair)
	{
		hair.shaved = hair.razored = true;
	}

	public override void FingerUp (Vector3 position)
	{
		SoundManager.Instance.StopClip(Sound);
		AnimationController.Singleton.EndRazorAnimation();
	}
}
