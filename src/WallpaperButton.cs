/*
 * On touch-up, advances the wallpaper to its next colour and spins the SpinningPhoto on the same
 * object.
 */
using UnityEngine;

public class WallpaperButton : ToolButton
{
	public Wallpaper wallpaper;
	private SpinningPhoto spinner;
	
	void Awake()
	{
		spinner = gameObject.GetComponent<SpinningPhoto>();	
	}
	
	public override void TouchUp(bool selected)
	{
		wallpaper.NextTexture();
		spinner.Spin();
	}	
}
