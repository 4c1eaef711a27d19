/*
 * Checks the salon's care tools through Salon's scripted touches: paint cans and the colour wheel
 * dyeing strands, swapping wheels, shower, shampoo, blow-dryer and T-shirt. Each test enters the
 * salon fresh, works only on strand 3 and uses strand 7 as the untouched control. Results are read
 * from strand state, SharedGameState and the logged sound and animation lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Dye, the colour wheel, shower, shampoo, blow-dry and the T-shirt in the salon.
/// </summary>
public class CareToolTests
{
	/// <summary>
	/// Gradient keys 1 to 4 hold the four dye colours a paint can sets; key 0 is not checked by
	/// these tests.
	/// </summary>
	static Color Key(HairImplementation hair, int key) { return hair.colorGradient.colorKeys[key].color; }

	[Fact]
	public void ASprayCanOnTheTableDyesTheTouchedStrandWithItsFourColours()
	{
		Salon.Enter();
		Salon.Flick(-1);
		Assert.Equal(2, Salon.Find<ToolsTable>().currentToolGroup);
		Salon.Tap("PaintCanBlue");
		Assert.Equal(SalonTool.Paint, SharedGameState.Instance.currentTool);
		Color far = Key(Salon.Strand(7), 1);
		Vector3 middle = Salon.Point(3, 20);

		Salon.Stroke(middle, middle, 0.2f);

		ToolButtonPaint can = GameObject.Find("PaintCanBlue").GetComponent<ToolButtonPaint>();
		HairImplementation hair = Salon.Strand(3);
		Assert.Equal(new[] { can.color1, can.color2, can.color3, can.color4 }, new[] { Key(hair, 1), Key(hair, 2), Key(hair, 3), Key(hair, 4) });
		// Dye only reaches the touched strand, so strand 7's key stays as it was before the
		// stroke.
		Assert.Equal(far, Key(Salon.Strand(7), 1));
		Assert.True(Salon.Logged("SoundManager sounds spray_action"));
	}

	[Fact]
	public void TheColourWheelPicksItsTexturesColourAndATouchOffItPaints()
	{
		Salon.Enter();
		Salon.Flick(-1);
		Salon.Tap("ColorWheelButton1");
		Assert.Equal(SalonTool.ColorWheel, SharedGameState.Instance.currentTool);
		Vector3 wheel = GameObject.Find("SprayCan1Wheel").transform.position;

		// Two taps on opposite sides of the wheel, lower left then upper right, must pick
		// different colours, the first the redder one.
		Salon.Stroke(wheel + new Vector3(-0.3f, -0.1f, 0), wheel + new Vector3(-0.3f, -0.1f, 0), 0);
		Color first = SharedGameState.Instance.activeColor;
		Salon.Stroke(wheel + new Vector3(0.3f, 0.1f, 0), wheel + new Vector3(0.3f, 0.1f, 0), 0);
		Color second = SharedGameState.Instance.activeColor;
		Assert.NotEqual(first, second);
		Assert.True(first.r > second.r);

		Vector3 middle = Salon.Point(3, 20);
		// A touch away from the wheel switches the tool to Paint and dyes the strand with the last
		// colour picked.
		Salon.Stroke(middle, middle, 0);
		Assert.Equal(SalonTool.Paint, SharedGameState.Instance.currentTool);
		Assert.Equal(second, Key(Salon.Strand(3), 1));
	}

	[Fact]
	public void TheOtherSprayCanSwapsTheWheels()
	{
		Salon.Enter();
		Salon.Flick(-1);
		ToolButtonColorWheel can1 = GameObject.Find("SprayCan1").GetComponent<ToolButtonColorWheel>();
		ToolButtonColorWheel can2 = GameObject.Find("SprayCan2").GetComponent<ToolButtonColorWheel>();

		Salon.Tap("SprayCan2");

		Assert.True(can2.isSelected);
		Assert.False(can1.isSelected);
		Assert.Same(can2, Salon.Find<ColorWheel>().currentWheel);
		// Selecting the second can makes the active colour blue, 10 percent of the way toward
		// black.
		Assert.Equal(Color.Lerp(Color.blue, Color.black, 0.1f), SharedGameState.Instance.activeColor);
	}

	[Fact]
	public void TheShowerFollowsTheFingerWetsDarkensAndWashesTheShampooOff()
	{
		Salon.Enter();
		HairImplementation hair = Salon.Strand(3);
		Vector3 middle = Salon.Point(3, 20);
		Salon.Click("ShampooButton");
		Salon.Stroke(middle, middle, 0);
		// The colour at vertex offset + 10 and the tip height are recorded before showering for
		// comparison afterwards.
		Color dry = hair.head.colors[hair.offset + 10];
		float tip = hair.controlPoints[3].y;
		Vector3 above = Salon.Point(3, 4);

		Salon.Click("ShowerButton");
		// Holding the shower for a second lets the handle and hose reach the finger's position.
		Salon.Run("touch down " + Salon.At(above), "wait 1");
		Assert.Equal(above.x, GameObject.Find("ShowerHandle").transform.position.x, 3);
		Assert.Equal(above.y, GameObject.Find("ShowerHose").transform.position.y, 3);
		Salon.Run("touch up " + Salon.At(above));

		Assert.True(hair.wetFactor > 0.9f);
		Assert.True(hair.head.colors[hair.offset + 10].r < dry.r);
		Assert.True(hair.controlPoints[3].y > tip);
		Assert.False(hair.hasShampoo);
		Assert.Equal(0, Salon.Strand(7).wetFactor);
		Assert.True(Salon.Logged("SoundManager sounds shower_select") && Salon.Logged("SoundManager sounds shower_action3"));
		bool dripped = false;
		// Drops may appear some frames later, so up to 240 frames are stepped until one is active.
		for (int i = 0; i < 240 && !dripped; i++)
		{
			Engine.Frame();
			dripped = Object.FindObjectsOfType(typeof(DropParticle)).Any(d => ((DropParticle)d).gameObject.activeInHierarchy);
		}
		Assert.True(dripped);
	}

	[Fact]
	public void ShampooPutsTwoBlobsOnTheStrandThatBounceWhenTouchedAgain()
	{
		Salon.Enter();
		HairImplementation hair = Salon.Strand(3);
		Vector3 middle = Salon.Point(3, 20);

		Salon.Click("ShampooButton");
		Salon.Stroke(middle, middle, 0);

		Assert.True(hair.hasShampoo);
		ShampooParticle blob = hair.shampooParticles[0].GetComponent<ShampooParticle>();
		Assert.Same(hair, blob.hair);
		// The blob sits near point 20 of the strand, where the touch was, within indices 16 to 24.
		Assert.InRange(blob.positionIndex, 16, 24);
		Assert.NotNull(hair.shampooParticles[1]);
		Assert.False(Salon.Strand(7).hasShampoo);
		// The first application must not bounce; only a second touch half a second later plays the
		// bounce.
		Assert.False(Salon.Logged("Foam plays shampoo_bounce"));

		Salon.Run("wait 0.5");
		Salon.Stroke(middle, middle, 0);
		Assert.True(Salon.Logged("Foam plays shampoo_bounce"));
	}

	[Fact]
	public void BlowDryingPushesTheHairAwayDriesItAndBlowsTheShampooOff()
	{
		Salon.Enter();
		HairImplementation hair = Salon.Strand(3);
		Vector3 middle = Salon.Point(3, 20);
		Salon.Click("ShampooButton");
		Salon.Stroke(middle, middle, 0);
		// The strand is set fully wet so drying can be measured: a second of blowing should leave
		// it about half wet.
		hair.wetFactor = 1;
		GameObject blob = hair.shampooParticles[0];
		// The dryer sits 0.15 to the right of the strand's lower part, so the tip is expected to
		// move further right.
		Vector3 dryer = Salon.Point(3, 30) + Vector3.right * 0.15f;
		float tip = hair.controlPoints[3].x;

		Salon.Click("BlowdryButton");
		Salon.Run("touch down " + Salon.At(dryer), "wait 0.5");
		Assert.True(Salon.Find<BlowdryParticle>().particles[0].isPlaying);
		Salon.Run("touch up " + Salon.At(dryer), "wait 1");

		Assert.True(hair.controlPoints[3].x > tip);
		Assert.InRange(hair.wetFactor, 0.4f, 0.6f);
		Assert.False(hair.hasShampoo);
		Assert.False(blob.activeSelf);
		Assert.False(Salon.Find<BlowdryParticle>().particles[0].isPlaying);
		Assert.True(Salon.Logged("SoundManager sounds hairdry_action"));
	}

	[Fact]
	public void ATouchGivesTheTShirtItsNextColour()
	{
		Salon.Enter();
		TShirt shirt = Salon.Find<TShirt>();
		int selection = shirt.selection;

		Salon.Click("TShirtButton");
		Salon.Stroke(new Vector3(0, 0.9f, 0), new Vector3(0, 0.9f, 0), 0);

		// Selection wraps to 0 after the last colour.
		Assert.Equal((selection + 1) % shirt.colors.Length, shirt.selection);
		Assert.Equal(shirt.colors[shirt.selection], shirt.shirtHolder.renderer.material.color);
	}
}
