/*
 * Finds the dominant colour in a set of pixels with a fixed number of k-means rounds. Up to five
 * evenly spaced pixels seed the clusters; each round assigns every pixel to its nearest centre,
 * records centres and sizes in outputColors and distribution, then replaces each centre with its
 * members' average. processColors returns the recorded centre with the most members from the last
 * assigning round.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSKmeansCluster : MonoBehaviour
{
	public Color32[] outputColors;
	public int[] distribution;
	int colorCount;
	public Color32 processColors(Color[] colors)
	{
		Debug.Log("Processing pixels: " + colors.Length);
		List<Color32> pixelArray = new List<Color32>();

		foreach(Color color in colors)
		{
			pixelArray.Add(color);
		}
		
		Debug.Log("Added pixels: " + pixelArray.Count);

		Dictionary<Color32, List<Color32>> clusters = new Dictionary<Color32, List<Color32>>();
		
		// With 90 pixels the step is 18, seeding from pixels 0, 18, 36, 54 and 72; equal seed
		// colours share one key, so fewer clusters can result.
		for(int i=0; i < pixelArray.Count; i+= pixelArray.Count/5)
		{
			clusters[pixelArray[i]] = new List<Color32>();
		}

		clusters = IterateClusters(clusters, pixelArray, 0);

		int mostPopulatedDistribution = 0;
		// Red comes back only if no recorded cluster has a member.
		Color32 returnColor = new Color32(255, 0, 0, 255);
		
		// Every cluster is considered; the most populated one wins.
		for(int i=0; i < colorCount; ++i)
		{
			if(distribution[i] > mostPopulatedDistribution)
			{
				mostPopulatedDistribution = distribution[i];
				returnColor = outputColors[i];
			}
		}

		return returnColor;
	}

	Dictionary<Color32, List<Color32>> IterateClusters(Dictionary<Color32, List<Color32>> clusters, List<Color32> pixelArray, int depth){
		Debug.Log("Iterating: " + depth);
		// Depths 0 to 20 each run one assignment round, 21 in total, before depth 21 returns.
		if(depth > 20){
			return clusters;
		}

		foreach(Color32 color in pixelArray)
		{
			float nearestDistance = float.MaxValue;
			Color32 nearestClusterColor = new Color32();
			
			foreach(KeyValuePair<Color32,List<Color32>> cluster in clusters)
			{
				float dist = colorDistance(cluster.Key, color);
				if(dist < nearestDistance)
				{
					nearestDistance = dist;
					nearestClusterColor = cluster.Key;
				}
			}
			
			clusters[nearestClusterColor].Add(color);
		}
		
		// Sizes are recorded before averaging, because the averaged dictionary starts every
		// cluster empty.
		UpdateSerializedColors(clusters);

		clusters = AverageClusters(clusters);

		clusters = IterateClusters(clusters, pixelArray, depth +1);

		return clusters;
	}


	void UpdateSerializedColors(Dictionary<Color32, List<Color32>> clusters){
		int c = 0;
		outputColors = new Color32[clusters.Count];
		distribution = new int[clusters.Count];
		
		foreach(KeyValuePair<Color32,List<Color32>> cluster in clusters)
		{
			outputColors[c] = cluster.Key;
			distribution[c] = cluster.Value.Count;
			c++;
		}
		colorCount = c;
	}


	Dictionary<Color32, List<Color32>> AverageClusters(Dictionary<Color32, List<Color32>> clusters)
	{
		Dictionary<Color32, List<Color32>> outputClusters = new Dictionary<Color32, List<Color32>>();
		foreach(KeyValuePair<Color32, List<Color32>> cluster in clusters)
		{
			int r=0; int g=0; int b=0; int count=0;
			foreach(Color32 c in cluster.Value)
			{
				r += c.r;
				g += c.g;
				b += c.b;
				count ++;
			}

			// A cluster that no colour joined is dropped.
			if (count == 0)
				continue;
			r /= count;
			g /= count;
			b /= count;

			Color32 newKey = new Color32((byte)r, (byte)g, (byte)b, 255);
			// Two clusters that average to the same colour merge into one key.
			outputClusters[newKey] = new List<Color32>();
		}
		return outputClusters;
	}



	ColorYUV yuvFromColor(Color32 color){
		ColorYUV yuv;
		yuv.y = (int)( 0.257f*color.r + 0.504f*color.g + 0.098f*color.b) + 16;
		yuv.u = (int)( 0.439f*color.r - 0.368f*color.g - 0.071f*color.b) + 128;
		yuv.v = (int)(-0.148f*color.r - 0.291f*color.g - 0.439f*color.b) + 128;
		return yuv;
	}
	float colorDistance(Color32 color1, Color32 color2)
	{
		ColorYUV yuv1 = yuvFromColor(color1);
		ColorYUV yuv2 = yuvFromColor(color2);
		
		// A weighted RGB distance: red differences weigh more when the mean red is high, blue
		// differences more when it is low, and green always counts four times. Identical colours
		// give 0.
		int rmean = (color1.r + color2.r)/2;

		long r = color1.r - color2.r;
		long g = color1.g - color2.g;
		long b = color1.b - color2.b;
		
		return Mathf.Sqrt(((512+rmean)*r*r>>8) + 4*g*g + ((767-rmean)*b*b>>8));
	}
}
