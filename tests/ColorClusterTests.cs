using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ColorClusterTests
{
	static readonly Color[] seeds = { Color.red, Color.green, Color.blue, Color.yellow, Color.white };

	/// <summary>
	/// 30 samples seeded at 0, 6, 12, 18 and 24; the white cluster, seeded last, holds the most.
	/// </summary>
	static Color[] LastClusterLargest()
	{
		List<Color> samples = new List<Color>();
		for (int i = 0; i < 30; i++)
			samples.Add(i % 6 == 0 ? seeds[i / 6] : (i < 6 || i >= 24 ? Color.white : seeds[i / 6]));
		return samples.ToArray();
	}

	[Fact]
	public void TheFaceScreensClusterChoosesTheLargestClusterEvenWhenItIsTheLast()
	{
		Engine.Reset();
		CSKmeansCluster kmeans = new GameObject().AddComponent<CSKmeansCluster>();
		Assert.Equal((Color32)Color.white, kmeans.processColors(LastClusterLargest()));
	}

	/// <summary>
	/// A strip of five bands; after the first rounds one cluster centre is nearest to no colour.
	/// </summary>
	[Fact]
	public void TheFaceScreensClusterDropsAClusterThatNoColourJoins()
	{
		Engine.Reset();
		Color32[] bands = { new Color32(0, 64, 64, 255), new Color32(255, 191, 128, 255), new Color32(64, 64, 64, 255), new Color32(191, 0, 191, 255), new Color32(255, 191, 0, 255) };
		int[] lengths = { 24, 12, 34, 9, 11 };
		List<Color> samples = new List<Color>();
		for (int b = 0; b < bands.Length; b++)
			for (int i = 0; i < lengths[b]; i++)
				samples.Add(bands[b]);
		CSKmeansCluster kmeans = new GameObject().AddComponent<CSKmeansCluster>();
		// The first and third bands end as one cluster, their mean.
		Assert.Equal(new Color32(37, 64, 64, 255), kmeans.processColors(samples.ToArray()));
	}

	[Fact]
	public void TheStartScreensClusterChoosesTheLargestClusterEvenWhenItIsTheLast()
	{
		Assert.Equal((Color32)Color.white, new SSColorCluster().processColors(LastClusterLargest()));
	}

	[Fact]
	public void TheStartScreensClusterReturnsTheFirstPixelWithFewerThanTwoDistinctSeeds()
	{
		Color[] samples = new Color[10];
		for (int i = 0; i < samples.Length; i++)
			samples[i] = i % 2 == 0 ? Color.red : Color.blue;
		Assert.Equal((Color32)Color.red, new SSColorCluster().processColors(samples));
	}
}
