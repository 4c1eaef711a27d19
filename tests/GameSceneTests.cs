/*
 * Checks what GameScene builds on entry: the first head with 12 strands, and one face texture
 * shared by the head, mouth and arms meshes. It also checks the first four rig animations in order
 * and that touch input is enabled. With the beard flag set before a reload, the head gets 14
 * strands, the last being a mustache.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameSceneTests
{
	[Fact]
	public void EnteringSpawnsTheHeadWithAHaircutTheFaceAndItsAnimations()
	{
		Salon.Start("GameScene");
		Salon.Run("wait 3");

		Head head = Salon.Find<Head>();
		Assert.Equal("Head1(Clone)", head.name);
		Assert.Equal(12, head.hairs.Count);
		HairImplementation first = (HairImplementation)head.hairs[0];
		// The first strand's length must be one of three values.
		Assert.Contains(first.length, new[] { 0.6f, 0.4f, 0.8f });
		Assert.NotEqual(Color.green, first.colorGradient.colorKeys[1].color);
		Assert.True(((HairImplementation)head.hairs[8]).isBackHair);
		// The last pair of a strand is as wide as the pair before it.
		Vector3[] v = head.vertices;
		// tip is the head-wide index of the strand's last vertex. Vertices come in pairs, so
		// tip-3/tip-2 and tip-1/tip are the last two pairs.
		int tip = first.offset + first.vertCount - 1;
		Assert.Equal(Vector3.Distance(v[tip - 3], v[tip - 2]), Vector3.Distance(v[tip - 1], v[tip]), 3);

		SS2Head info = head.GetComponent<SS2Head>();
		Texture face = SharedGameState.Instance.headTexture;
		Assert.NotNull(face);
		Assert.Same(face, info.headMesh.renderer.material.mainTexture);
		Assert.Same(face, info.mouthMesh.renderer.material.mainTexture);
		Assert.Same(face, info.armsMesh.renderer.material.mainTexture);

		string[] plays = Engine.log.Where(l => l.StartsWith("Rig plays")).ToArray();
		Assert.Equal(new[] { "Rig plays NeutralProjection", "Rig plays Enter", "Rig plays StartReaction", "Rig plays Idle1" }, plays.Take(4));
		Assert.False(GameObject.Find("FadeSprite"));
		Assert.True(Salon.Find<TouchController>().isEnabled);
		Assert.True(GameObject.Find("OKButton"));
	}

	[Fact]
	public void TheMustacheBecomesStrandsOnlyWithTheBeard()
	{
		Salon.Start("GameScene");
		// The beard flag is set on the shared state after the first load, and the scene is loaded
		// again so that the flag is read.
		SharedGameState.Instance.enableBeard = true;
		Engine.LoadLevel("GameScene");
		Salon.Run("wait 1");

		Head head = Salon.Find<Head>();
		Assert.Equal(14, head.hairs.Count);
		Assert.True(((HairImplementation)head.hairs[13]).isMustache);
	}
}
