using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a sprite sheet of columns by rows frames once, on its renderer's material.
/// </summary>
public class AnimateSpriteSheet : MonoBehaviour
{
	public int columns = 4;
	public int rows = 4;
	public float framesPerSecond = 30;
	
	public void Play()
	{
		StopAllCoroutines();
		StartCoroutine(PlayFrames());
	}
	
	IEnumerator PlayFrames()
	{
		Vector2 size = new Vector2(1f / columns, 1f / rows);
		renderer.material.mainTextureScale = size;
		float time = 0;
		// Frames run from the top-left cell, left to right and row by row downwards.
		for (int frame = 0; frame < columns * rows; frame = (int)(time * framesPerSecond))
		{
			int column = frame % columns;
			int row = frame / columns;
			renderer.material.mainTextureOffset = new Vector2(column * size.x, 1f - size.y * (row + 1));
			yield return null;
			time += Time.deltaTime;
		}
	}
}
