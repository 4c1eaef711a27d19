/*
 * Drives the shaping tools on the salon's head. Each test enters the game scene, clicks a tool
 * button, and strokes or holds on vertex 20 of a strand. Strand 7 is compared before and after and
 * must be unchanged. The comb moves the tip while keeping the four control points a quarter of the
 * length apart. Grow lengthens the strand while the finger stays, and curl, frizz and straighten
 * are checked by their factors and texture frame. A stroke away from any hair must leave the saved
 * haircut text identical.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Comb, grow, curl, frizz and straighten on the salon's head.
/// </summary>
public class ShapingToolTests
{
	[Fact]
	public void CombingBendsTheTouchedStrandAndKeepsItsLength()
	{
		Salon.Enter();
		HairImplementation combed = Salon.Strand(3), far = Salon.Strand(7);
		// Control point 3 is the tip; after combing, its x must drop by more than 0.05.
		Vector2 tip = combed.controlPoints[3], farTip = far.controlPoints[3];
		Vector3 middle = Salon.Point(3, 20);

		Salon.Click("CombButton");
		Salon.Stroke(middle, middle + Vector3.right * 0.2f, 0);

		Assert.True(combed.controlPoints[3].x < tip.x - 0.05f);
		for (int i = 0; i < 3; i++)
			Assert.Equal(0.25f * combed.length, Vector2.Distance(combed.controlPoints[i], combed.controlPoints[i + 1]), 3);
		Assert.Equal(farTip, far.controlPoints[3]);
		Assert.True(Salon.Logged("SoundManager sounds comb_action_01"));
	}

	[Fact]
	public void AStrokeThatTouchesNoHairChangesNothing()
	{
		Salon.Enter();
		string before = Haircut();
		Salon.Click("CombButton");
		// Both ends lie around (1,1), away from the hair, and the 0.2 s hold gives the tool time
		// to act.
		Salon.Stroke(new Vector3(1.1f, 1.1f, 0), new Vector3(0.9f, 1.0f, 0), 0.2f);
		Assert.Equal(before, Haircut());
	}

	/// <summary>
	/// Saves through SaveHaircutButton and returns the XML, so two snapshots compare the whole
	/// haircut.
	/// </summary>
	static string Haircut()
	{
		Salon.Click("SaveHaircutButton");
		return System.IO.File.ReadAllText(Salon.persistent + "/haircut.xml");
	}

	[Fact]
	public void GrowingLengthensTheStrandWhileTheFingerStays()
	{
		Salon.Enter();
		float length = Salon.Strand(3).length, farLength = Salon.Strand(7).length;
		Vector3 middle = Salon.Point(3, 20);

		Salon.Click("GrowButton");
		// A half-second hold at one point must add more than 0.1 to the length.
		Salon.Stroke(middle, middle, 0.5f);

		Assert.True(Salon.Strand(3).length > length + 0.1f);
		Assert.Equal(farLength, Salon.Strand(7).length);
	}

	[Fact]
	public void AShavedStrandGrowsBackFromAShortOne()
	{
		Salon.Enter();
		Vector3 middle = Salon.Point(3, 20);
		Salon.Click("ShaveButton");
		// A stroke with no hold is enough to shave the strand.
		Salon.Stroke(middle, middle, 0);
		Assert.True(Salon.Strand(3).shaved);

		Salon.Click("GrowButton");
		Salon.Stroke(middle, middle, 0);

		Assert.False(Salon.Strand(3).shaved);
		// Growing a shaved strand clears the flag and restarts it below 0.2.
		Assert.True(Salon.Strand(3).length < 0.2f);
	}

	[Fact]
	public void CurlingRaisesTheCurlOfTheTouchedStrandAndItsTextureFrame()
	{
		Salon.Enter();
		HairImplementation hair = Salon.Strand(3);
		// Both factors start at zero, so reaching 1 after a one-second hold is measurable.
		hair.curlFactor = hair.frizzFactor = 0;
		float farCurl = Salon.Strand(7).curlFactor;
		Vector3 middle = Salon.Point(3, 20);

		Salon.Click("CurlButton");
		Salon.Stroke(middle, middle, 1);

		Assert.Equal(1, hair.curlFactor);
		// Full curl selects texture frame 63, while full frizz in the next test selects 126.
		Assert.Equal(63, hair.textureFrameIndex);
		Assert.Equal(farCurl, Salon.Strand(7).curlFactor);
	}

	[Fact]
	public void FrizzingRaisesTheFrizzOfTheTouchedStrandOnly()
	{
		Salon.Enter();
		HairImplementation hair = Salon.Strand(3);
		hair.curlFactor = hair.frizzFactor = 0;
		float farFrizz = Salon.Strand(7).frizzFactor;
		Vector3 middle = Salon.Point(3, 20);

		Salon.Click("FrizzButton");
		Salon.Stroke(middle, middle, 1);

		Assert.Equal(1, hair.frizzFactor);
		Assert.Equal(0, hair.curlFactor);
		Assert.Equal(126, hair.textureFrameIndex);
		Assert.Equal(farFrizz, Salon.Strand(7).frizzFactor);
	}

	[Fact]
	public void StraighteningTakesCurlAndFrizzAwayAndStraightensTheStrand()
	{
		Salon.Enter();
		HairImplementation hair = Salon.Strand(0);
		// Strand 0 starts fully curled and frizzed. Straightening must clear both and more than
		// halve the tip's sideways bend.
		hair.curlFactor = hair.frizzFactor = 1;
		float bend = Mathf.Abs(hair.controlPoints[3].x);
		Vector2 farTip = Salon.Strand(7).controlPoints[3];
		Vector3 middle = Salon.Point(0, 20);

		Salon.Click("StraightenButton");
		Salon.Stroke(middle, middle, 1);

		Assert.Equal(0, hair.curlFactor);
		Assert.Equal(0, hair.frizzFactor);
		Assert.True(Mathf.Abs(hair.controlPoints[3].x) < bend / 2);
		Assert.Equal(farTip, Salon.Strand(7).controlPoints[3]);
	}
}
