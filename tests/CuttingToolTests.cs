/*
 * Drives the salon's cutting tools through the Salon helpers. Each test enters the game scene,
 * picks a tool by clicking its button, and strokes across or holds on a point of strand 3. It then
 * checks that strand's length, control points, accessories, shaved and razored flags and head UVs,
 * and the logged sound and rig lines. Strand 7, which the stroke does not reach, must stay as it
 * was. PutAccessory attaches accessories by hand so that cuts and shaves have something to remove.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Scissors, shave and razor on the salon's head.
/// </summary>
public class CuttingToolTests
{
	/// <summary>
	/// Builds an accessory from the first accessory asset and ties it to a strand in both
	/// directions. The strand takes the object, and the accessory records the strand, the head-wide
	/// vertex index (strand offset plus local vertex) and the scene's ToolAccessory. Call it only
	/// after Salon.Enter, since it looks the strand up on the entered head.
	/// </summary>
	static Accessory PutAccessory(int strand, int vertex)
	{
		HairImplementation hair = Salon.Strand(strand);
		Accessory accessory = ((GameObject)Object.Instantiate(Assets.accessories[0])).GetComponent<Accessory>();
		hair.TakeAccessory(accessory.gameObject);
		accessory.hair = hair;
		accessory.positionIndex = hair.offset + vertex;
		accessory.accessoryTool = Salon.Find<ToolAccessory>();
		return accessory;
	}

	[Fact]
	public void ScissorsCutTheCrossedStrandsWhereTheyAreCrossed()
	{
		Salon.Enter();
		HairImplementation hair = Salon.Strand(3);
		float length = hair.length, farLength = Salon.Strand(7).length;
		// Vertex 30 lies past the cut at vertex 20 and vertex 8 lies before it, so only the lower
		// accessory should leave with the cut piece.
		Accessory below = PutAccessory(3, 30), above = PutAccessory(3, 8);
		Vector3 cut = Salon.Point(3, 20);

		Salon.Click("ScissorsButton");
		// A 0.3-unit horizontal stroke centred on vertex 20, with no hold, crosses strand 3 but
		// not strand 7.
		Salon.Stroke(cut + Vector3.right * - 0.15f, cut + Vector3.right * 0.15f, 0);

		// Cutting near vertex 20 should leave about half the length, so the test accepts anything
		// from 18/40 to 22/40 of it.
		Assert.InRange(hair.length, length * 18 / 40, length * 22 / 40);
		// After the cut, the last two control points stay a quarter of the new length apart,
		// checked to two decimals.
		Assert.Equal(hair.length * 0.25f, Vector2.Distance(hair.controlPoints[2], hair.controlPoints[3]), 2);
		Assert.Equal(farLength, Salon.Strand(7).length);
		Assert.True(below.destroyed);
		Assert.False(above.destroyed);
		Assert.Single(hair.accessories);
		Assert.True(Salon.Logged("SoundManager sounds scissors_action2"));

		// After two seconds the destroyed accessory is gone, which Unity's overloaded bool
		// conversion reports as false.
		Salon.Run("wait 2");
		Assert.False(below);
	}

	[Fact]
	public void ScissorsAlternateTheirSoundsAndDropTheCutPiece()
	{
		Salon.Enter();
		Salon.Click("ScissorsButton");
		Salon.Stroke(Salon.Point(3, 30) + Vector3.right * - 0.3f, Salon.Point(3, 30) + Vector3.right * 0.3f, 0);

		Assert.True(Salon.Logged("SoundManager sounds scissors_action2"));
		Assert.True(Salon.Logged("SoundManager sounds scissors_action1"));
		// The pieces are collected while still active, so the same objects can be checked again
		// after the wait.
		HairCutoff[] pieces = (HairCutoff[])Object.FindObjectsOfType(typeof(HairCutoff));
		Assert.Contains(pieces, p => p.gameObject.activeInHierarchy);
		Salon.Run("wait 2");
		Assert.DoesNotContain(pieces, p => p.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheStumpOfAStrandIsNeverCut()
	{
		Salon.Enter();
		HairImplementation hair = Salon.Strand(3);
		float length = hair.length;
		// Vertex 1 sits at the root, and a stroke there must leave the length exactly as it was.
		Vector3 root = Salon.Point(3, 1);

		Salon.Click("ScissorsButton");
		Salon.Stroke(root + Vector3.right * - 0.15f, root + Vector3.right * 0.15f, 0);

		Assert.Equal(length, hair.length);
	}

	[Fact]
	public void ShavingTurnsTouchedStrandsToStubbleWithoutAccessoriesOrShampoo()
	{
		Salon.Enter();
		HairImplementation hair = Salon.Strand(3);
		Accessory accessory = PutAccessory(3, 8);
		Vector3 middle = Salon.Point(3, 20);
		Salon.Click("ShampooButton");
		// A zero-length stroke with no hold shampoos the strand first, so the shave can be shown
		// to clear the shampoo.
		Salon.Stroke(middle, middle, 0);
		Assert.True(hair.hasShampoo);

		Salon.Click("ShaveButton");
		Salon.Stroke(middle, middle, 0.2f);

		Assert.True(hair.shaved);
		Assert.False(hair.razored);
		Assert.False(hair.hasShampoo);
		Assert.True(accessory.destroyed);
		// After shaving, the x values of the strand's first two UVs sum to 1/32.
		Assert.Equal(1 / 32f, hair.head.uvs[hair.offset].x + hair.head.uvs[hair.offset + 1].x);
		Assert.False(Salon.Strand(7).shaved);
		Assert.True(Salon.Logged("SoundManager sounds shave_action"));
	}

	[Fact]
	public void TheRazorShavesAndRazorsWithItsOwnReaction()
	{
		Salon.Enter();
		HairImplementation hair = Salon.Strand(3);
		Vector3 middle = Salon.Point(3, 20);

		Salon.Click("RazorButton");
		// A one-second hold lets the razor both shave and razor the strand. Its second UV
		// collapses to zero, unlike the shave's 1/32 sum.
		Salon.Stroke(middle, middle, 1);

		Assert.True(hair.shaved);
		Assert.True(hair.razored);
		Assert.Equal(Vector2.zero, hair.head.uvs[hair.offset + 1]);
		Assert.False(Salon.Strand(7).razored);
		Assert.True(Salon.Logged("Rig plays Razor1Start") || Salon.Logged("Rig plays Razor2Start"));
		Assert.True(Salon.Logged("SoundManager sounds razor_action"));
	}
}
