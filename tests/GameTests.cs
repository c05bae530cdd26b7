/*
 * Exercises the game components through small scenes built with Program's helpers, running the
 * engine frame by frame and checking positions, counts, labels and the loaded level. Level
 * replaces the level list and loads index 0. Frames repeats one key set, and Touch holds a point
 * for some frames and then lifts it. Find returns the newest object with a given name. Because the
 * level list, the scene and the GUI state are shared, the tests run one at a time. The movement
 * numbers treat 50 frames as one second, as the first ship test shows.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test builds a level of the stand-in (or runs the example's) and checks what its frames did.
public class GameTests {

	static void Level (params Action[] levels) {
		Application.levels.Clear ();
		Application.levels.AddRange (levels);
		Engine.Load (0);
	}

	static void Frames (int n, params KeyCode[] keys) {
		for (int i = 0; i < n; i++) Engine.Frame (keys);
	}

	static void Touch (int n, float x, float y) {
		GUI.touch = new Vector3 (x, y);
		Frames (n);
		// Clearing the touch keeps it from leaking into later frames or tests.
		GUI.touch = null;
	}

	/// <summary>
	/// LastOrDefault picks the latest created match and gives null when there is none.
	/// </summary>
	static GameObject Find (string name) => Engine.scene.LastOrDefault (o => o.name == name);

	static void At (float x, float y, GameObject o) {
		// Precision 1 compares the values after rounding to one decimal place.
		Assert.Equal (x, o.transform.position.x, 1);
		Assert.Equal (y, o.transform.position.y, 1);
	}

	[Fact]
	public void WTurnsAndMovesTheShip () {
		Level (() => Program.Ship (false));
		// Speed 50 held for 50 frames covers 50 units, moving y from -100 to -50.
		Frames (50, KeyCode.W);
		At (-200, -50, Find ("Ship"));
		// Holding D turns the nose to +x, so W then moves along x; A turns it back up.
		Frames (50, KeyCode.D);
		Frames (50, KeyCode.W);
		At (-150, -50, Find ("Ship"));
		Frames (50, KeyCode.A);
		Frames (50, KeyCode.W);
		At (-150, 0, Find ("Ship"));
	}

	[Fact]
	public void SpaceFiresOncePerFireRateWhileAmmoLasts () {
		Controls c = null;
		Level (() => c = Program.Ship (false));
		Frames (1, KeyCode.Space);
		At (-200, -96, Find ("Bullet(Clone)"));
		Frames (49, KeyCode.Space);
		// FireRate 0.5 over 50 frames gives two shots, taking ammo from 10 to 8.
		Assert.Equal (8, c.ammo);
		c.ammo = 0;
		Frames (701, KeyCode.Space);
		// Only one clone may remain, so nothing fired once ammo reached zero.
		Assert.Single (Engine.scene, o => o.name == "Bullet(Clone)");
	}

	[Fact]
	public void LeftShiftJumpsOncePerPressWhileJumpsLast () {
		Controls c = null;
		Level (() => c = Program.Ship (false));
		// Holding the key for 10 frames counts as one press; releasing and pressing again gives a
		// second jump, taking y from -100 to -50 to 0.
		Frames (10, KeyCode.LeftShift);
		Frames (1);
		Frames (1, KeyCode.LeftShift);
		At (-200, 0, Find ("Ship"));
		Assert.Equal (1, c.HyperAmmo);
		c.HyperAmmo = 0;
		Frames (1);
		Frames (1, KeyCode.LeftShift);
		At (-200, 0, Find ("Ship"));
	}

	[Fact]
	public void HudShowsAmmoAndJumps () {
		Level (() => Program.Ship (false));
		Frames (1, KeyCode.Space, KeyCode.LeftShift);
		Frames (1);
		Assert.Equal (new[] { "Ammo: 9", "HyperJumps: 2" }, GUI.labels);
	}

	[Fact]
	public void LeavingTheFieldOrABulletReloadsTheLevel () {
		Controls c = null;
		Level (() => c = Program.Ship (false));
		// The first four points lie outside the field and force a reload; the origin does not.
		foreach (Vector3 p in new[] { new Vector3 (0, 142), new Vector3 (0, -150), new Vector3 (-270, 0), new Vector3 (270, 0), new Vector3 (0, 0) }) {
			c.ammo = 5;
			Find ("Ship").transform.position = p;
			Frames (1);
			// The level lambda reassigns c to the rebuilt ship, so a reload shows as ammo back at
			// 10, while staying keeps the 5 set above.
			Assert.Equal (p.x == 0 && p.y == 0 ? 5 : 10, c.ammo);
		}
		// A Bullet-tagged object on the ship, which is now at the origin, reloads the level and
		// returns the ship to its start.
		Program.Make ("Shot", 0, 0, 1, "Bullet");
		Frames (1);
		At (-200, -100, Find ("Ship"));
	}

	[Fact]
	public void SpeedUpDoublesSpeedAndGoes () {
		Controls c = null;
		Level (() => c = Program.Ship (false));
		Program.Make ("SpeedUp", -200, -100, 1, "SpeedUp");
		Frames (1);
		// The pickup at the ship's start doubles Speed from 50 to 100 and is removed.
		Assert.Equal (100, c.Speed);
		Assert.Null (Find ("SpeedUp"));
	}

	[Fact]
	public void TouchButtonsFlyTheShip () {
		Controls_Android c = null;
		Level (() => c = Program.Ship (true));
		// These points act as forward and the two turn buttons, flying the same path as the key
		// test to (-150,0); (400,100) and the fire point leave the ship in place.
		Touch (50, 765, 345);
		Touch (50, 135, 495);
		Touch (50, 765, 345);
		Touch (50, 85, 495);
		Touch (50, 765, 345);
		Touch (10, 400, 100);
		Touch (1, 765, 495);
		Assert.Equal (9, c.ammo);
		// The jump lands on the frame after the touch is lifted, not while it is held.
		Touch (5, 85, 315);
		At (-150, 0, Find ("Ship"));
		Frames (1);
		At (-150, 50, Find ("Ship"));
		Find ("Ship").transform.position = new Vector3 (0, 150);
		Frames (1);
		At (-200, -100, Find ("Ship"));
	}

	[Fact]
	public void BulletFliesAlongItsAxisAndAPrefabStays () {
		Level (() => { });
		GameObject prefab = Program.Shot ("Shot", 100);
		// A -90° turn about z points the clone's up axis along +x, so 50 frames at speed 100 carry
		// it to (100,0) while the prefab stays at the origin.
		UnityEngine.Object.Instantiate (prefab, new Vector3 (0, 0), Quaternion.AngleAxis (-90, new Vector3 (0, 0, 1)));
		Frames (50);
		At (100, 0, Find ("Shot(Clone)"));
		At (0, 0, prefab);
	}

	[Fact]
	public void TurretFiresEveryFireRateAndShotsGo () {
		Level (() => {
			Turret t = Program.Make ("Turret", 0, 0).AddComponent<Turret> ();
			t.BulletTurretSpawner = Program.Make ("Gun", 5, 0).transform;
			t.Bullet228 = Program.Shot ("Shot", 0);
			t.FireRate = 1;
		});
		// With FireRate 1, the first shot comes on frame 51, at the gun's position.
		Frames (50);
		Assert.Null (Find ("Shot(Clone)"));
		Frames (1);
		GameObject first = Find ("Shot(Clone)");
		At (5, 0, first);
		Frames (749);
		// Shots from frames 51 to 751 make 15 by frame 800; on frame 801 the first is gone, and a
		// destroyed object converts to false.
		Assert.Equal (15, Engine.scene.Count (o => o.name == "Shot(Clone)"));
		Frames (1);
		Assert.False (first);
	}

	[Fact]
	public void TurretDifferentCyclesItsThreeShots () {
		Turret_different d = null;
		Level (() => {
			d = Program.Make ("Turret", 0, 0).AddComponent<Turret_different> ();
			d.BulletTurretSpawner = d.transform;
			d.Bullet228 = Program.Shot ("A", 0);
			d.Bullet1337 = Program.Shot ("B", 0);
			d.Bullet1488 = Program.Shot ("C", 0);
			d.FireRate = 1;
			d.DestroyTime = 1.5f;
			d.GettingAwake = 2;
		});
		// The prefabs are not part of the scene, so for 150 frames the turret stands alone.
		Frames (150);
		Assert.Single (Engine.scene);
		// One shot per second cycles through A, B and C, and with DestroyTime 1.5 at most two
		// shots are alive at once.
		foreach (string shots in new[] { "A", "AB", "BC", "CA" }) {
			Frames (shots == "A" ? 1 : 50);
			Assert.Equal (shots, string.Concat (Engine.scene.Skip (1).Select (o => o.name[0])));
		}
		// After setting BulletColor to 4, 200 frames end with no shots left in the scene.
		d.BulletColor = 4;
		Frames (200);
		Assert.Single (Engine.scene);
	}

	[Fact]
	public void OnlyABulletKillsATurret () {
		Level (() => Program.Make ("Turret", 0, 0, 2).AddComponent<TurretDie> ());
		// A Rock-tagged overlap leaves the turret; only a Bullet-tagged one removes it.
		Program.Make ("Rock", 0, 0, 1, "Rock");
		Frames (1);
		Assert.NotNull (Find ("Turret"));
		Program.Make ("Shot", 0, 0, 1, "Bullet");
		Frames (1);
		Assert.Null (Find ("Turret"));
	}

	[Fact]
	public void ABulletOnTheSwitchRemovesItAndTheLaser () {
		Level (() => Program.Make ("Switch", 0, 0, 2).AddComponent<LaserDeath> ().Laser = Program.Make ("Laser", 50, 0, 5, "Bullet"));
		Program.Make ("Shot", 0, 0, 1, "Bullet");
		Frames (1);
		Assert.Equal ("Switch", Assert.Single (Engine.scene).name);
	}

	[Fact]
	public void TheExampleFiresAndItsMoversSlideSwingSpinAndDrift () {
		StringWriter output = new StringWriter ();
		// "Space" followed by 200 newlines reads as 200 lines, so frames[99] is frame 100 and
		// frames[199] is frame 200.
		Program.Run (new StringReader ("Space" + new string ('\n', 200)), output, false);
		string[] frames = output.ToString ().Split ('\n');
		// One shot on frame 1 leaves 9 ammo, and no jump has been used.
		Assert.StartsWith ("1 level 0 | Ammo: 9 | HyperJumps: 3 |", frames[0]);
		Assert.Contains (" Turret(0,100)-60° TurretGun(-6.1,96.5)-60° Different(60,100)0° ", frames[99]);
		// Enemy moves 10 units per second, so it covers 20 units in 100 frames.
		Assert.Contains (" Enemy(20,-100)0° ", frames[99]);
		Assert.Contains (" Turret(0,100)-1° TurretGun(-0.1,93)-1° Different(99.2,100)0° ", frames[199]);
		Assert.Contains (" Circling(149.1,0.4)180° Seeker(200,-100)0° SeekerEnemy(180,-120)0° Enemy(20.2,-80.2)90° Meteor(-230,130)0° ", frames[199]);
	}

	[Fact]
	public void KosmonavtTakesOnlyThePlayerToTheNextLevel () {
		Action level = () => Program.Make ("Kosmonavt", 0, 0, 1).AddComponent<Kosmonavt> ();
		// Two copies of the level let the first touch move on to level 1.
		Level (level, level);
		Program.Make ("Rock", 0, 0, 1, "Rock");
		Frames (1);
		Assert.Equal (0, Application.loadedLevel);
		// The second ship touches level 1's Kosmonavt, which has no level after it; level 1 stays
		// loaded, holding its Kosmonavt and that ship.
		for (int i = 0; i < 2; i++) {
			Program.Make ("Ship", 0, 0, 1, "Player");
			Frames (1);
		}
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal (2, Engine.scene.Count);
	}

	[Fact]
	public void KosmonavtFinalFleesThePlayerLayerWithinNear () {
		Level (() => {
			KosmonavtFinal k = Program.Make ("Final", 10, 5).AddComponent<KosmonavtFinal> ();
			k.Near = 3;
			k.Kosmonavt = k.transform;
			k.PlayerLayer = 1 << 8;
			// Other is close but on layer 3, and Far is on layer 8 but 5 away, so neither moves
			// Final.
			Program.Make ("Other", 10, 7, 1).layer = 3;
			Program.Make ("Far", 10, 10, 1).layer = 8;
		});
		Frames (1);
		At (10, 5, Find ("Final"));
		Program.Make ("Ship", 12, 5, 1).layer = 8;
		Frames (1);
		// A layer-8 object 2 away, within Near 3, sends Final from (10,5) to (-10,-5).
		At (-10, -5, Find ("Final"));
	}

	[Fact]
	public void HappyNewYearIsDrawnEachFrame () {
		Level (() => Program.Make ("Greeting", 0, 0).AddComponent<HappyNewYear> ());
		Frames (2);
		// Two frames still leave one label, so the labels are cleared each frame.
		Assert.Equal ("HAPPY NEW YEAR", Assert.Single (GUI.labels));
	}
}
