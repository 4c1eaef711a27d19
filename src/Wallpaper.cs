/*
 * Background that rolls up, swaps to the next solid colour or to a given photo texture, then rolls
 * down again. NextTexture and SetTexture are ignored while a swap is running. The coroutine clears
 * isAnimating before the roll-down, so a new request can start during it. A photo texture is kept
 * so that it can be destroyed when another photo replaces it.
 */
using UnityEngine;
using System.Collections;

public class Wallpaper : MonoBehaviour
{
	public Material photoMaterial;
	public Material coloredBackgroundMaterial;
	public GameObject wallpaperPlane;
	
	public Color[] colors;
	private int colorIndex = 0;
	private bool isAnimating = false;
	private Texture oldTexture;

	public void NextTexture()
	{
		if (isAnimating)
			return;
		
		isAnimating = true;
		
		// Steps through colors, wrapping to 0 after the last entry.
		colorIndex++;
		colorIndex %= colors.Length;
		StopAllCoroutines();
		StartCoroutine(ChangeTexture(null));
	}
	
	public void SetTexture(Texture texture)
	{
		if (isAnimating)
			return;
		StopAllCoroutines();
		isAnimating = true;
		StartCoroutine(ChangeTexture(texture));
	}
	
	IEnumerator ChangeTexture(Texture replacement)
	{
		SoundManager.Instance.PlayClip("photobooth_background_action");

		// If the roll-down is part way through, the roll-up starts at the mirrored point: 30% down
		// starts the roll-up at 70%.
		if (animation["RollDown"].normalizedTime > 0)
		{
			animation["RollUp"].normalizedTime = 1 - animation["RollDown"].normalizedTime;
		}
		animation.CrossFade("RollUp", 0.05f);
		while (animation.IsPlaying("RollUp"))
		{
			yield return new WaitForEndOfFrame();	
		}
		if (replacement == null)
		{
			wallpaperPlane.renderer.material = coloredBackgroundMaterial;
			wallpaperPlane.renderer.material.color = colors[colorIndex];
		}
		else
		{
			// A previous photo is destroyed, then there is a half-second pause before the new one
			// is shown.
			if (oldTexture != null)
			{
				DestroyTexture();
				yield return new WaitForSeconds(0.5f);
			}
			oldTexture = replacement;
			wallpaperPlane.renderer.material = photoMaterial;
			wallpaperPlane.renderer.material.mainTexture = replacement;
		}
		
		isAnimating = false;
		animation.Play("RollDown");
		
		while (animation.IsPlaying("RollDown"))
		{
			yield return new WaitForEndOfFrame();	
		}
		isAnimating = false;
	}
	
	private void DestroyTexture()
	{
		DestroyImmediate(oldTexture);
		oldTexture = null;
	}
}
