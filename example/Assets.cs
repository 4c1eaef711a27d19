/*
 * Register hands Engine.Build a delegate that makes materials, clips and inactive prefab roots
 * through Make and registers each under a path. The drop, cutoff, shampoo and accessory prefabs
 * are also kept in static fields, which are assigned only inside that delegate and stay null until
 * it runs. GameScene reads those fields for its pool and accessory boxes. FaceScenes calls
 * HeadPrefabs, which loads through Resources.Load the same "Heads/" paths that Register uses.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The assets the scripts load by path (heads, materials, clips, particles, the picker) and the
/// prefabs that scenes hand to pools and boxes, built once and registered with the engine.
/// </summary>
public static class Assets
{
	/// <summary>
	/// Order matters: HeadPrefabs returns prefabs in this order and FaceScenes.BuildSetup reads
	/// indices 0 to 2, so the array needs at least three names.
	/// </summary>
	public static readonly string[] Heads = { "Head1", "Head2", "Head3" };

	/// <summary>
	/// Set only in Register's delegate; GameScene.Build puts these three into its ObjectPool in the
	/// order drop, cutoff, shampoo.
	/// </summary>
	public static GameObject dropParticle;
	public static GameObject cutoff;
	public static GameObject shampooParticle;
	/// <summary>
	/// Indexed by position: 0 is the bow, 1 the glasses and 2 the hat. GameScene puts the bow in
	/// the first box and the glasses and hat in the second.
	/// </summary>
	public static GameObject[] accessories;

	/// <summary>
	/// A trailing * makes Make.Clips build a looping clip and is trimmed from the stored name, so
	/// "Idle1*" becomes a looping state named "Idle1".
	/// </summary>
	static readonly string[] faceClips = {
		"Enter", "StartReaction", "Idle1*", "React1", "React2", "React3", "React4", "React5", "React6",
		"Tools1Start", "Tools1Idle*", "Tools1End", "Tools2Start", "Tools2Idle*", "Tools2End",
		"Razor1Start", "Razor1Idle*", "Razor1End", "Razor2Start", "Razor2Idle*", "Razor2End",
		"Blowdry*", "Photofaces", "Accessory1", "Accessory2", "Accessory3",
		"NeutralProjection", "SmileProjection", "BigSmileProjection", "SadProjection" };

	public static void Register()
	{
		Engine.Build(delegate {
			Material hair = Make.Material("Hair", Color.white, null);
			Engine.RegisterAsset("Materials/HairMaterial", hair);
			Engine.RegisterAsset("Animation/hair_bounce", Make.Clip(0.5f, false));

			GameObject shave = Make.Prefab("ShaveParticle");
			Make.Particles(shave, 0.5f, false);
			Engine.RegisterAsset("Particles/ShaveParticle", shave);

			GameObject blowdry = Make.Prefab("BlowdryParticle");
			// The particles sit on an "Air" child, looping with a one-second duration, and the
			// component gets them as a one-element array.
			blowdry.AddComponent<BlowdryParticle>().particles = new ParticleSystem[] {
				Make.Particles(Make.Object("Air", blowdry), 1, true) };
			Engine.RegisterAsset("Particles/BlowdryParticle", blowdry);

			GameObject picker = Make.Prefab("Picker");
			picker.AddComponent<Picker>().plane = Make.Plane("Plane", picker, Vector3.zero);
			Engine.RegisterAsset("Picker", picker);

			dropParticle = Make.Prefab("DropParticle");
			dropParticle.AddComponent<DropParticle>();
			// Unlike blowdry, these particles sit on the prefab root itself and play once for 0.5
			// seconds.
			Make.Particles(dropParticle, 0.5f, false);
			Engine.RegisterAsset("Prefabs/DropParticle", dropParticle);

			cutoff = Make.Prefab("Cutoff");
			cutoff.AddComponent<HairCutoff>();
			Engine.RegisterAsset("Prefabs/Cutoff", cutoff);

			shampooParticle = Make.Prefab("ShampooParticle");
			ShampooParticle shampoo = shampooParticle.AddComponent<ShampooParticle>();
			shampoo.animationGroup = Make.Object("Foam", shampooParticle);
			Make.Clips(shampoo.animationGroup, 0.3f, "shampoo_create", "shampoo_idle*", "shampoo_destroy", "shampoo_bounce");
			shampoo.shampooParticle = Make.Particles(Make.Object("Bubbles", shampooParticle), 1, true);
			Engine.RegisterAsset("Prefabs/ShampooParticle", shampooParticle);

			// Each Accessory call registers its own prefab under "Prefabs/" plus its name, so only
			// the array is kept here.
			accessories = new GameObject[] {
				Accessory("Bow", true, false), Accessory("Glasses", false, true), Accessory("Hat", false, false) };

			foreach (string name in Heads)
				Engine.RegisterAsset("Heads/" + name, Head(name));
		});
	}

	/// <summary>
	/// The registered head prefabs, in the order of Heads.
	/// </summary>
	public static GameObject[] HeadPrefabs()
	{
		GameObject[] heads = new GameObject[Heads.Length];
		for (int i = 0; i < heads.Length; i++)
			heads[i] = (GameObject)Resources.Load("Heads/" + Heads[i], typeof(GameObject));
		return heads;
	}

	static GameObject Accessory(string name, bool hair, bool face)
	{
		GameObject g = Make.Prefab(name);
		// Layer 14 and a 0.2 scale: the 1 by 1 quad and the matching 1 by 1 box both end up 0.2
		// world units across, and the box is 0.02 deep.
		g.layer = 14;
		g.transform.localScale = Vector3.one * 0.2f;
		Make.Box(g, new Vector3(1, 1, 0.1f));
		g.AddComponent<MeshFilter>().sharedMesh = Make.Quad(1, 1);
		g.AddComponent<MeshRenderer>().sharedMaterial = Make.Material("Unlit/Transparent", Color.white, null);
		Accessory a = g.AddComponent<Accessory>();
		a.canAttachToHair = hair;
		a.canAttachToFace = face;
		Engine.RegisterAsset("Prefabs/" + name, g);
		return g;
	}

	/// <summary>
	/// A head, its face toward +z: the rig with its bones and clips, the meshes, the colliders the accessories land on,
	/// and the hair placers (8 front, 4 back, 2 mustache).
	/// </summary>
	static GameObject Head(string name)
	{
		GameObject head = Make.Prefab(name);
		GameObject rig = Make.Object("Rig", head);
		// The bones stack on y: spine 0.6, neck 0.6 + 0.35 = 0.95, face 0.95 + 0.5 = 1.45, the
		// same height HeadMesh is placed at below.
		GameObject spine = Make.Object("spine", rig, new Vector3(0, 0.6f, 0));
		GameObject neck = Make.Object("neck", spine, new Vector3(0, 0.35f, 0));
		GameObject face = Make.Object("face", neck, new Vector3(0, 0.5f, 0));
		Make.Object("l_eye_iris", face, new Vector3(-0.12f, 0.05f, 0.3f));
		Make.Object("r_eye_iris", face, new Vector3(0.12f, 0.05f, 0.3f));

		SS2Head info = head.AddComponent<SS2Head>();
		info.leftEye = Make.Object("l_eye", face, new Vector3(-0.12f, 0.05f, 0.28f));
		info.rightEye = Make.Object("r_eye", face, new Vector3(0.12f, 0.05f, 0.28f));
		info.mouth = Make.Object("mouth", face, new Vector3(0, -0.2f, 0.28f));
		// The face clips key the rig's bones at the pose they are built with.
		info.faceAnimation = Make.Clips(rig, 1, faceClips);
		// Indexing by the trimmed name matches the key Make.Clips stored; an untrimmed "Idle1*"
		// would find no state.
		foreach (string clip in faceClips)
			info.faceAnimation[clip.TrimEnd('*')].clip.KeyPose(rig.transform);

		info.headMesh = Make.Object("HeadMesh", head, new Vector3(0, 1.45f, 0.2f));
		SkinnedMeshRenderer skin = info.headMesh.AddComponent<SkinnedMeshRenderer>();
		skin.sharedMesh = Make.Grid(5, 5, 0.8f, 1.1f);
		skin.sharedMaterial = Make.Material("Skin", Color.white, null);
		info.mouthMesh = Make.Plane("MouthMesh", head, new Vector3(0, 1.25f, 0.3f));
		info.armsMesh = Make.Plane("ArmsMesh", head, new Vector3(0, 0.4f, 0.2f));

		info.faceCollider = Make.Capsule(Make.Object("FaceCollider", head, new Vector3(0, 1.4f, 0.1f)), 0.28f, 0.7f);
		info.headCollider = Make.Capsule(Make.Object("HeadCollider", head, new Vector3(0, 1.6f, 0)), 0.42f, 0.9f);
		info.neckCollider = Make.Box(Make.Object("NeckCollider", head, new Vector3(0, 1.0f, 0.05f)), new Vector3(0.3f, 0.2f, 0.3f));
		info.bodyCollider = Make.Capsule(Make.Object("BodyCollider", head, new Vector3(0, 0.45f, 0)), 0.45f, 1.0f);
		// Direction 0 lays the body capsule along x, one unit across the shoulders, while the
		// other capsules keep the default y axis.
		info.bodyCollider.direction = 0;

		Head hairHead = head.AddComponent<Head>();
		hairHead.hairHolders = Make.Object("HairMesh", head);
		hairHead.defaultHaircut = "Default";
		hairHead.numberOfHaircuts = 3;
		// Strands lie near z = 0, where touches and dropped accessories are measured.
		GameObject hair = Make.Object("Hair", head);
		// Eight front placers 0.1 apart, from x -0.35 to 0.35. The four back ones below fall at
		// -0.45, -0.15, 0.15 and 0.45, slightly behind at z -0.05.
		for (int i = 0; i < 8; i++)
			Placer(hair, "HairPlacerType1", new Vector3(-0.35f + i * 0.1f, 1.9f, 0.02f));
		for (int i = 0; i < 4; i++)
			Placer(hair, "BackHair", new Vector3(-0.45f + i * 0.3f, 1.85f, -0.05f));
		Placer(hair, "Mustache", new Vector3(-0.06f, 1.22f, 0.05f));
		Placer(hair, "Mustache", new Vector3(0.06f, 1.22f, 0.05f));

		CharacterAnimationSound sound = head.AddComponent<CharacterAnimationSound>();
		List<CharacterAnimationInfo> infos = new List<CharacterAnimationInfo>();
		// Only these six face clips get a sound. Each sound name is the clip name lowercased, so
		// "StartReaction" maps to "startreaction", except that both Tools starts share "tool".
		foreach (string clip in new[] { "Enter", "StartReaction", "React1", "Tools1Start", "Tools2Start", "Accessory1" })
		{
			CharacterAnimationInfo soundInfo = new CharacterAnimationInfo();
			soundInfo.animationName = clip;
			soundInfo.soundName = clip.StartsWith("Tools") ? "tool" : clip.ToLowerInvariant();
			infos.Add(soundInfo);
		}
		sound.soundInfo = infos.ToArray();
		return head;
	}

	static void Placer(GameObject parent, string tag, Vector3 position)
	{
		GameObject placer = Make.Object(tag, parent, position);
		// The object's name and tag are both the tag string. Unity only accepts tags listed in the
		// project's tag settings, so a new kind of placer needs its tag added there.
		placer.tag = tag;
		// A strand grows along its placer's up, turned here to hang down.
		placer.transform.localRotation = Quaternion.Euler(0, 0, 180);
		placer.transform.localScale = new Vector3(0.06f, 1, 1);
	}
}
