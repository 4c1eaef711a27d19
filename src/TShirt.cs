/*
 * Colours the shirt from a palette: Awake picks a random entry or the preset selection, and
 * NextColor steps through the palette, wrapping back to the first.
 */
using UnityEngine;

public class TShirt : MonoBehaviour
{
	public GameObject shirtHolder;
	public Color[] colors;
	/// <summary>
	/// With randomize off, this must be a valid index into colors.
	/// </summary>
	public int selection = 1;
	public bool randomize = true;

	void Awake()
	{
		if (randomize)
		{
			selection = Random.Range(0, colors.Length);
			shirtHolder.renderer.material.color = colors[selection];
		}
		else
		{
			shirtHolder.renderer.material.color = colors[selection];
		}
	}
	
	public void NextColor()
	{
		selection++;
		selection %= colors.Length;
		shirtHolder.renderer.material.color = colors[selection];
	}
}
