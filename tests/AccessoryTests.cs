/*
 * Drives the salon scene with Salon's scripted touches and checks where an Accessory ends up:
 * fixed to a strand, on the face, scaled and turned by two fingers, discarded, or removed once too
 * many are placed. TakeBow sets the static box field, so every test calls it before Take(box) or
 * any assertion about the box's refill.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Accessories: taken from a box, dropped on the head, moved, scaled, turned and discarded.
/// </summary>
public class AccessoryTests
{
	/// <summary>
	/// Set by TakeBow and reused by later Take calls in the same test; it is static, so each test
	/// must call TakeBow again to set it.
	/// </summary>
	static AccessoryBox box;

	/// <summary>
	/// The salon at the accessory boxes, the bow box's accessory in hand.
	/// </summary>
	static Accessory TakeBow()
	{
		Salon.Enter();
		Salon.Flick(-1);
		Salon.Flick(-1);
		Salon.Flick(-1);
		box = GameObject.Find("AccessoryBox0").GetComponent<AccessoryBox>();
		return Take(box);
	}

	static Accessory Take(AccessoryBox from)
	{
		Accessory accessory = from.currentAccessory.GetComponent<Accessory>();
		Salon.Run("touch down " + Salon.At(accessory.transform.position));
		return accessory;
	}

	/// <summary>
	/// Moves the held accessory until it sits on target, holds it there and lets go.
	/// </summary>
	static void DropAt(Vector3 target)
	{
		// The touch lands 0.2 below the target point, the offset these tests use to have the
		// accessory sit on target. The waits let the hold register and the drop settle before any
		// assert.
		Vector3 finger = target + Vector3.down * 0.2f;
		Salon.Run("touch move " + Salon.At(finger), "wait 0.3", "touch up " + Salon.At(finger), "wait 0.5");
	}

	[Fact]
	public void ABowDroppedOnAStrandFollowsItAndTheBoxRefills()
	{
		Accessory bow = TakeBow();
		Assert.Equal(SalonTool.Accessory, SharedGameState.Instance.currentTool);
		HairImplementation hair = Salon.Strand(3);

		DropAt(Salon.Point(3, 20));

		Assert.Same(hair, bow.hair);
		Assert.Contains(bow, hair.accessories.ToArray());
		Assert.NotSame(bow.gameObject, box.currentAccessory);
		Assert.True(Salon.Logged("SoundManager sounds accessory_drop"));
		Vector3 placed = bow.transform.position;
		Salon.Click("CombButton");
		// The comb stroke starts on the bow's spot and moves right by 0.2; the bow must follow the
		// strand by more than 0.05.
		Salon.Stroke(Salon.Point(3, 24), Salon.Point(3, 24) + Vector3.right * 0.2f, 0);
		Assert.True(bow.transform.position.x > placed.x + 0.05f);
	}

	[Fact]
	public void ABowMovedToAnotherStrandLeavesTheFirstOne()
	{
		Accessory bow = TakeBow();
		DropAt(Salon.Point(3, 24));
		Salon.Run("touch down " + Salon.At(bow.transform.position));
		DropAt(Salon.Point(6, 24));
		Assert.Same(Salon.Strand(6), bow.hair);
		Assert.Empty(Salon.Strand(3).accessories);

		Salon.Click("ScissorsButton");
		Vector3 cut = Salon.Point(3, 12);
		// A short cut across strand 3 above the bow's old spot shortens that strand, while the
		// bow, now on strand 6, survives.
		Salon.Stroke(cut + Vector3.right * -0.06f, cut + Vector3.right * 0.06f, 0);

		Assert.True(Salon.Strand(3).length < 0.4f);
		Assert.False(bow.destroyed);
	}

	[Fact]
	public void GlassesLandOnTheEdgeOfTheFace()
	{
		Accessory bow = TakeBow();
		Salon.Run("touch up " + Salon.At(bow.transform.position), "wait 0.5");
		Accessory glasses = Take(GameObject.Find("AccessoryBox1").GetComponent<AccessoryBox>());
		SS2Head head = Salon.Find<SS2Head>();

		DropAt(head.faceCollider.transform.position + Vector3.right * 0.28f);

		Assert.Same(head.faceCollider.transform, glasses.transform.parent);
		Assert.False(glasses.destroyed);
	}

	[Fact]
	public void TwoFingersScaleAndTurnTheAccessory()
	{
		Accessory bow = TakeBow();
		Vector3 first = bow.transform.position;
		// The second touch, with index 1, starts 0.2 right of the bow and moves to 0.4 above it.
		// The finger gap doubles from 0.2 to 0.4, so the scale is expected to double.
		Salon.Run("wait 0.5", "touch down " + Salon.At(first + Vector3.right * 0.2f) + " 1");
		float scale = bow.transform.localScale.x;
		Salon.Run("touch move " + Salon.At(first + new Vector3(0, 0.4f, 0)) + " 1");

		Assert.Equal(scale * 2, bow.transform.localScale.x, 2);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 0, 180), bow.transform.rotation) < 1);
	}

	[Fact]
	public void AShortTapOrALowDropDiscardsTheAccessory()
	{
		Accessory bow = TakeBow();
		// Letting go with no move in between is a short tap, which discards at once; after a
		// second the destroyed bow also tests false.
		Salon.Run("touch up " + Salon.At(bow.transform.position));
		Assert.True(bow.destroyed);
		Salon.Run("wait 1");
		Assert.False(bow);

		Accessory next = Take(box);
		// A drop at height 0.6 in the first group counts as too low and is discarded.
		DropAt(new Vector3(GameScene.GroupX(0), 0.6f, 0));
		Assert.True(next.destroyed);
		Assert.True(Salon.Logged("SoundManager sounds accessory_abort_woosh4"));
		Assert.Equal(SalonTool.NoTool, SharedGameState.Instance.currentTool);
	}

	[Fact]
	public void PastFiftyAccessoriesTheOldestGoes()
	{
		Accessory first = TakeBow();
		DropAt(Salon.Point(3, 20));
		for (int i = 0; i < 50; i++)
		{
			Take(box);
			DropAt(Salon.Point(i % 8, 20));
		}

		// Fifty-one accessories have been placed, so the first is destroyed; the wait lets the
		// deferred destroy finish before it tests false.
		Salon.Run("wait 1");
		Assert.False(first);
		// Fifty on the head and one in each box.
		Assert.Equal(52, Object.FindObjectsOfType(typeof(Accessory)).Length);
	}
}
