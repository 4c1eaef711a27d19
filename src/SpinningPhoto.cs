/*
 * Spin sets speed to 1. Speed then counts down to 0 over about a second, while each photo turns
 * about y by speed times its multiplier degrees per frame.
 */
using UnityEngine;

public class SpinningPhoto : MonoBehaviour
{
	public GameObject[] photos;
	
	private float speed = 0;
	/// <summary>
	/// Needs one entry for each photo.
	/// </summary>
	public float[] multipliers = new float[3];
	
	public void Spin()
	{
		speed = 1;	
	}
	
	void Update()
	{
		if (speed <= 0)
			return;
		speed -= Time.deltaTime;
		for (int i = 0; i < photos.Length; i++)
		{
			photos[i].transform.Rotate(0, speed * multipliers[i], 0);
		}
	}
	
}
