/*
 * Builds two playable levels from code and drives them from text. Each input line becomes one
 * engine frame, with held keys and a touch point taken from its tokens. After each frame one
 * output line reports the level, the GUI labels and every scene object's position and heading.
 * Each level entry builds the ship before its own objects, so reloading a level also brings back a
 * fresh ship. Make, Shot and Spawner are the building blocks that Ship, Level0 and Level1 combine,
 * and the tests call them to set up smaller scenes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The host's part: builds the two levels in code and runs a frame for each line of input
// (KeyCode names held, and x,y for a touch held at that screen point).
public static class Program {

	public static void Main (string[] args) {
		// Any argument equal to "android" selects the touch controls instead of the keyboard ones.
		Run (Console.In, Console.Out, args.Contains ("android"));
	}

	public static void Run (TextReader input, TextWriter output, bool android) {
		// The level list is shared static state, so it is cleared before filling; Engine.Load
		// below needs the entries already added.
		Application.levels.Clear ();
		Application.levels.Add (() => { Ship (android); Level0 (); });
		Application.levels.Add (() => { Ship (android); Level1 (); });
		Engine.Load (0);
		string line;
		for (int frame = 1; (line = input.ReadLine ()) != null; frame++) {
			string[] tokens = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			// The touch is reset on every line, so a point is held only on lines that repeat it;
			// if a line has several x,y tokens, the last one wins.
			GUI.touch = null;
			foreach (string[] xy in tokens.Select (t => t.Split (',')).Where (xy => xy.Length == 2))
				GUI.touch = new Vector3 (float.Parse (xy[0]), float.Parse (xy[1]));
			// Tokens without a comma must be KeyCode names or Enum.Parse throws; a token such as
			// 1,2,3 has a comma but not two parts, so it is neither a key nor a touch.
			Engine.Frame (tokens.Where (t => !t.Contains (',')).Select (Enum.Parse<KeyCode>).ToArray ());
			// Positions print with at most one decimal, so a ship at (-200,-96.04) with its nose
			// up prints as Ship(-200,-96)0°.
			output.WriteLine ($"{frame} level {Application.loadedLevel} | {string.Join (" | ", GUI.labels)} |"
				+ string.Concat (Engine.scene.Select (o => $" {o.name}({o.transform.position.x:0.#},{o.transform.position.y:0.#}){Heading (o.transform.rotation * new Vector3 (0, 1))}°")));
		}
	}

	// Degrees from the world's up axis to the object's (its nose), counterclockwise.
	static int Heading (Vector3 nose) => (int)MathF.Round (MathF.Atan2 (-nose.x, nose.y) * 180 / MathF.PI);

	/// <summary>
	/// Only a positive radius adds a Collider2D, so objects made with the default 0 take part in no
	/// collisions.
	/// </summary>
	public static GameObject Make (string name, float x, float y, float radius = 0, string tag = "Untagged", bool prefab = false) {
		GameObject o = new GameObject (name, prefab) { tag = tag };
		o.transform.position = new Vector3 (x, y);
		if (radius > 0) o.AddComponent<Collider2D> ().radius = radius;
		return o;
	}

	// A bullet prefab that flies along its own up axis, or back along it at a negative speed.
	public static GameObject Shot (string name, float speed) {
		// The Bullet tag is what the tests show reloading the level on touching the ship and
		// killing a TurretDie turret.
		GameObject o = Make (name, 0, 0, 0.5f, "Bullet", true);
		Bullet b = o.AddComponent<Bullet> ();
		b.Speed = speed;
		b.Vector228 = new Vector3 (0, 1);
		b.transform228 = o.transform;
		return o;
	}

	/// <summary>
	/// The gun is a child at a local offset along the owner's up axis, so it turns with the owner;
	/// the example's turret swung to -60° reports its gun at (-6.1,96.5).
	/// </summary>
	static Transform Spawner (GameObject owner, float y) {
		Transform s = new GameObject (owner.name + "Gun").transform;
		s.parent = owner.transform;
		s.localPosition = new Vector3 (0, y);
		return s;
	}

	// The ship on layer 8, nose up, at the bottom left; Controls or, on a touch screen, Controls_Android.
	public static dynamic Ship (bool android) {
		GameObject ship = Make ("Ship", -200, -100, 2, "Player");
		// Layer 8 is the bit that Level1's PlayerLayer mask 1 << 8 selects.
		ship.layer = 8;
		// dynamic lets one set of assignments serve either controller type through shared member
		// names, so a misspelled name fails only at run time.
		dynamic c = android ? ship.AddComponent<Controls_Android> () : ship.AddComponent<Controls> ();
		c.Speed = 50f;
		c.SpeedR1 = -90f;
		c.SpeedR2 = 90f;
		c.Rotation228 = new Vector3 (0, 0, 1);
		c.direction = new Vector3 (0, 1);
		c.HyperAmmo = 3f;
		// Each jump moves 50 up, and HyperAmmo allows three of them.
		c.VectorHyper = new Vector3 (0, 50);
		// The gun sits 4 ahead of the nose, so the first shot from the start appears at
		// (-200,-96).
		c.Bulletspawner228 = Spawner (ship, 4);
		c.Bullet228 = Shot ("Bullet", 200);
		c.ammo = 10f;
		c.FireRate = 0.5f;
		c.FireBool = true;
		return c;
	}

	static void Level0 () {
		Make ("Kosmonavt", -200, -50, 3).AddComponent<Kosmonavt> ();
		Make ("SpeedUp", -170, -100, 2, "SpeedUp");

		GameObject turret = Make ("Turret", 0, 100, 4);
		Turret t = turret.AddComponent<Turret> ();
		t.BulletTurretSpawner = Spawner (turret, -7);
		t.Bullet228 = Shot ("Shot", -40);
		t.FireRate = 1;
		turret.AddComponent<TurretDie> ();
		Turret_rotate swing = turret.AddComponent<Turret_rotate> ();
		swing.Vector228 = new Vector3 (0, 0, 1);
		swing.Speed = 30;
		swing.duration = 2;

		GameObject different = Make ("Different", 100, 100);
		Turret_different d = different.AddComponent<Turret_different> ();
		d.BulletTurretSpawner = Spawner (different, -7);
		d.Bullet228 = Shot ("Shot228", -40);
		d.Bullet1337 = Shot ("Shot1337", -50);
		d.Bullet1488 = Shot ("Shot1488", -60);
		d.FireRate = 1;
		d.DestroyTime = 10;
		d.GettingAwake = 2;
		TurretMoveBok slide = different.AddComponent<TurretMoveBok> ();
		slide.Vector228 = new Vector3 (1, 0);
		slide.Speed = 20;
		slide.duration = 2;

		TurretMoveBok2 circling = Make ("Circling", 200, 0).AddComponent<TurretMoveBok2> ();
		circling.Vector228 = new Vector3 (0, 1);
		circling.Speed = 20;
		circling.Vector322 = new Vector3 (0, 0, 1);
		circling.SpeedR = 45;

		TurretSeeker seeker = Make ("Seeker", 200, -100).AddComponent<TurretSeeker> ();
		seeker.Enemy = Make ("SeekerEnemy", 200, -120, 3, "Bullet").transform;
		seeker.Mooving = new Vector3 (-1, 0);
		seeker.Speed = 5;

		EnemyMove enemy = Make ("Enemy", 0, -100, 3, "Bullet").AddComponent<EnemyMove> ();
		enemy.EnemyMoving = new Vector3 (1, 0);
		enemy.SpeedEnemy = 10;
		enemy.EnemyRotation = new Vector3 (0, 0, 90);

		meteor m = Make ("Meteor", -250, 130, 4, "Bullet").AddComponent<meteor> ();
		m.VectorMeteor = new Vector3 (1, 0);
		m.SpeedMeteor = 5;

		Make ("Switch", -200, 100, 3).AddComponent<LaserDeath> ().Laser = Make ("Laser", -150, 0, 5, "Bullet");
	}

	// The last level: the astronaut that keeps away from the ship, and the greeting.
	static void Level1 () {
		GameObject final = Make ("KosmonavtFinal", 100, 50);
		KosmonavtFinal k = final.AddComponent<KosmonavtFinal> ();
		k.Near = 30;
		k.Kosmonavt = final.transform;
		// A mask with only bit 8 set, matching the ship's layer 8.
		k.PlayerLayer = 1 << 8;
		final.AddComponent<HappyNewYear> ();
	}
}
