/*
 * Finds the dominant color of a set of pixels with a small k-means clustering. processColors seeds
 * clusters from pixels spaced count/5 apart. IterateClusters then runs eleven rounds, each
 * assigning every pixel to its nearest center and moving every center to the mean of its members.
 * The center with the most members in the last assignment round is returned, and the fields carry
 * that round's centers and counts out of the recursion.
 */
using UnityEngine;
using System.Collections.Generic;

public class SSColorCluster
{
	private Color32[] outputColors;
	private int[] distribution;
	private int colorCount;
	
	public Color32 processColors(Color[] colors)
	{
		List<Color32> pixels = new List<Color32>();
		foreach (Color color in colors)
		{
			pixels.Add(color);
		}
		
		Dictionary<Color32,List<Color32>> clusters = new Dictionary<Color32,List<Color32>>();
		// With 30 pixels the step is 6, seeding from indices 0, 6, 12, 18 and 24; equal colors
		// share one key, so fewer seeds can remain.
		for (int i=0; i < pixels.Count; i+= pixels.Count/5)
		{
			clusters[pixels[i]] = new List<Color32>();
		}
		
		if (clusters.Count < 2)
		{
			return pixels[0];
		}
		
		
		clusters = IterateClusters(clusters,pixels, 0);
		
		int max = 0;
		Color32 colorToUse = new Color32(0,255,255,255);
		for (int i = 0; i < colorCount; i++)
		{
			// Because of >=, a tie goes to the later center.
			if (distribution[i] >= max)
			{
				max = distribution[i];
				colorToUse = outputColors[i];
			}
		}
		return colorToUse;
	}
	
	private Dictionary<Color32,List<Color32>> IterateClusters(Dictionary<Color32,List<Color32>> clusters, List<Color32> pixelArray, int depth)
	{
		// Depths 0 to 10 run, eleven rounds in all.
		if (depth > 10)
		{
			return clusters;
		}
		
		foreach (Color32 p in pixelArray)
		{
			float distance = float.MaxValue;
			Color32 closestKey = Color.red;
			
			foreach (KeyValuePair<Color32,List<Color32>> pair in clusters)
			{
				float df = colorDistance(pair.Key, p);
				if (df < distance )
				{
					distance = df;
					closestKey = pair.Key;
				}
			}
			clusters[closestKey].Add(p);
		}
		
		UpdateSerializedColors(clusters);
		clusters = AverageClusters(clusters);
		clusters = IterateClusters(clusters,pixelArray, depth + 1);
		return clusters;
	}
	
	private void UpdateSerializedColors(Dictionary<Color32,List<Color32>> clusters)
	{
		int i = 0;
		outputColors = new Color32[clusters.Count];
		distribution = new int[clusters.Count];
		foreach (KeyValuePair<Color32,List<Color32>> pair in clusters)
		{
			outputColors[i] = pair.Key;
			distribution[i] = pair.Value.Count; 
			i++;
		}
		colorCount = i;
	}
	
	
	private Dictionary<Color32,List<Color32>> AverageClusters(Dictionary<Color32,List<Color32>> clusters)
	{
		Dictionary<Color32,List<Color32>> newClusters = new Dictionary<Color32,List<Color32>>();
		foreach (KeyValuePair<Color32,List<Color32>> pair in clusters)
		{
			int r = 0;
			int g = 0;
			int b = 0;
			int count = 0;
			foreach (Color32 clusterColor in pair.Value)
			{
				r += clusterColor.r;
				g += clusterColor.g;
				b += clusterColor.b;
				count++;
			}
			
			if (count > 0)
			{
				r /= count;
				g /= count;
				b /= count;
			}
			
			Color32 average = new Color32((byte) r, (byte) g,(byte) b, 255);
			// An empty cluster keeps its old center, and two averages that come out equal merge
			// into one key.
			if (count == 0) average = pair.Key;
			newClusters[average] = new List<Color32>();
		}
		
		return newClusters;
	}
	
	float colorDistance(Color32 color1, Color32 color2)
	{
		// A weighted distance in which the red and blue weights depend on the mean red value;
		// black against white gives about 764.8.
		int rmean = (color1.r + color2.r) / 2;
		long r = color1.r - color2.r;
		long g = color1.g - color2.g;
		long b = color1.b - color2.b;
		return Mathf.Sqrt((((512+rmean)*r*r)>>8) + 4*g*g + (((767-rmean)*b*b)>>8));
	}
}
