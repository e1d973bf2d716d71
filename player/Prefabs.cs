using UnityEngine;

/// <summary>
/// The prefabs the game loads by Resources path. A boomerang's root is scaled 10, so a thrown piece
/// (scale 0.1) is one unit across and an explosive blast box (3, 4, 2) three units.
/// </summary>
public static class Prefabs
{
	public static void RegisterAll()
	{
		Host.RegisterPrefab("Boomerangs/Normal/BoomerangN", Normal());
		Host.RegisterPrefab("Boomerangs/Split/BoomerangS", Split());
		Host.RegisterPrefab("Boomerangs/Explosive/BoomerangE", Explosive());
		foreach (string name in new[] { "ParticleCoin", "ParticleCoinLoss", "ParticleCoinLossFading", "ParticleCoinLossMoving" })
			Host.RegisterPrefab(name, Particles(name));
		Host.RegisterPrefab("AlertTextPrefab", AlertText());
	}

	static GameObject Root(string name)
	{
		GameObject root = new GameObject(name);
		root.transform.localScale = new Vector3(10, 10, 10);
		root.AddComponent<BoomerangControl>();
		root.AddComponent<BoomerangMove>();
		return root;
	}

	/// <summary>The thrown piece: a trigger box, a renderer and its hit animation.</summary>
	static GameObject Piece(string name, GameObject parent, string folder, bool shown)
	{
		GameObject piece = Scenes.Make(name, parent);
		piece.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		Scenes.Box(piece, 1, 1, 1, true).enabled = shown;
		Renderer r = piece.AddComponent<Renderer>();
		r.material = Scenes.Mat("Boomerangs/" + folder + "/Materials/boom");
		r.enabled = shown;
		ObjectAnim hit = piece.AddComponent<ObjectAnim>();
		Scenes.Sheet(hit, 4, 4, 15, 0.03f, "BoomHit");
		hit.randomEnd = 100;
		hit.randomChance = 2;
		hit.spriteTexture = Scenes.Mat("Boomerangs/" + folder + "/Materials/boom_hit");
		hit.oldMaterial = r.material;
		hit.enabled = shown;
		return piece;
	}

	/// <summary>The star shot's wider pickup, hidden until a star shot lights it.</summary>
	static void Stars(GameObject parent)
	{
		foreach (string name in new[] { "StarCollider", "StarColliderTwo" })
		{
			GameObject star = Scenes.Make(name, parent);
			star.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			star.AddComponent<Renderer>().enabled = false;
			if (name == "StarCollider") Scenes.Box(star, 1, 1, 1, true).enabled = false;
			StarShotAnim spin = star.AddComponent<StarShotAnim>();
			Scenes.Sheet(spin, 2, 4, 8, 0.05f, "StarShot");
			spin.spriteTexture = Scenes.Mat("Boomerangs/Materials/star_shot");
			spin.enabled = false;
		}
	}

	static GameObject Normal()
	{
		GameObject root = Root("BoomerangN");
		root.AddComponent<NormalBoom>();
		Piece("BoomerangN", root, "Normal", true);
		Stars(root);
		return root;
	}

	/// <summary>
	/// Three groups of piece and stars; the thrown piece BoomerangS1 is in the third group, the two a tap
	/// reveals (BoomerangS2, BoomerangS3) in the first two, offset so that they spin around it.
	/// </summary>
	static GameObject Split()
	{
		GameObject root = Root("BoomerangS");
		root.AddComponent<SplitBoom>();
		string[] pieces = { "BoomerangS2", "BoomerangS3", "BoomerangS1" };
		float[] offsets = { -0.08f, 0.08f, 0f };
		for (int i = 0; i < 3; i++)
		{
			GameObject group = Scenes.Make("BoomerangGroup" + (i + 1), root);
			Piece(pieces[i], group, "Split", i == 2).transform.localPosition = new Vector3(offsets[i], 0, 0);
			Stars(group);
		}
		return root;
	}

	static GameObject Explosive()
	{
		GameObject root = Root("BoomerangE");
		GameObject piece = Piece("BoomerangE", root, "Explosive", true);
		piece.AddComponent<ExplodeBoom>();
		BoomExplode blast = piece.AddComponent<BoomExplode>();
		Scenes.Sheet(blast, 4, 4, 15, 0.03f, "BoomBlast");
		blast.spriteTexture = Scenes.Mat("Boomerangs/Explosive/Materials/blast");
		Stars(root);
		return root;
	}

	static GameObject Particles(string name)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<ParticleSystem>();
		return g;
	}

	/// <summary>The "Tokens Lost!" text; it grows from nothing.</summary>
	static GameObject AlertText()
	{
		GameObject g = new GameObject("AlertTextPrefab");
		g.transform.localPosition = new Vector3(0.5f, 0.6f, 0);
		g.transform.localScale = Vector3.zero;
		g.AddComponent<GUIText>().font = Resources.Load("Fonts/AlertFont", typeof(Font)) as Font;
		return g;
	}
}
