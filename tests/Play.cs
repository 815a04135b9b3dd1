using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// The example's scene, run by the stand-in's frame loop.
public class Play {
	protected GM gm;
	protected Crosshair ch;

	protected void Scene (params int[] weapons) {
		Program.Scene (weapons);
		gm = GameObject.Find ("GM").GetComponent<GM> ();
		ch = GameObject.Find ("Main Camera").GetComponent<Crosshair> ();
	}
	protected static void Frames (int n, float dt = 0.02f) {
		for (int i = 0; i < n; i++)
			Engine.Frame (dt);
	}
	protected static GameObject Find (string name) => GameObject.Find (name);
	protected static Collider ColliderOf (string name) => Find (name).GetComponent<Collider> ();
	protected static int Count (string name) => Engine.objects.Count (o => o.name == name && o.activeInHierarchy);
	protected int CursorShown () => Array.IndexOf (ch.crosshair, Cursor.current);
	// The pixel over the ground point (x, 0, z): the main camera is 40 above the origin, looking down.
	protected static Vector3 Ground (float x, float z) => new Vector3 (640 + x * 15.588f, 360 + z * 15.588f, 0);
	protected static Vector3 Dir (Vector3 from, Vector3 to) => (to - from) * (1 / (to - from).magnitude);
	protected static void Near (Vector3 expected, Vector3 actual) => Assert.InRange ((expected - actual).magnitude, 0, 0.01f);
	protected static void Sounds (int clip, float pitch, float volume) {
		GameObject sfx = Find ("SFX(Clone)");
		AudioSource source = sfx.GetComponent<AudioSource> ();
		Assert.Same (sfx.GetComponent<SFX3D> ().clips[clip], source.clip);
		Assert.Equal ((pitch, volume, true), (source.pitch, source.volume, source.isPlaying));
	}
	protected GameObject Spawn (GameObject prefab) {
		GameObject g = (GameObject)UnityEngine.Object.Instantiate (prefab, new Vector3 (1, 2, 3), Quaternion.Euler (0, 90, 0));
		Frames (1);
		return g;
	}
}

public class ProjectileTests : Play {
	[Fact]
	public void PlayerBulletFliesHitsTheEnemyCarAndRicochetsElsewhere () {
		Scene (3, 4, 5);
		EnemyCar enemy = Find ("EnemyCar").GetComponent<EnemyCar> ();
		GameObject a = Spawn (ch.bulletMachinegun), b = Spawn (ch.bulletMachinegun);
		a.GetComponent<Bullet> ().InitialVelocity (new Vector3 (0, 0, 5));
		Frames (1);
		Near (new Vector3 (80, 0, 5), a.GetComponent<Rigidbody> ().velocity);
		a.SendMessage ("OnTriggerEnter", ColliderOf ("EnemyBody"));
		b.SendMessage ("OnTriggerEnter", ColliderOf ("Ground"));
		Assert.Equal (90, enemy.hitPoints);
		Assert.Equal ((1, 1), (Count ("hit(Clone)"), Count ("ricochet(Clone)")));
		Assert.False (a.activeSelf || b.activeSelf);
	}

	[Fact]
	public void EnemyBulletDamagesTruckTrailerAndTurretsAndTheTruckReacts () {
		Scene (3, 4, 5);
		foreach (string target in new[] { "Truck", "Trailer", "Turret2", "Ground" })
			EnemyBullet (target);
		Assert.Equal (new[] { 90, 90, 50, 40, 50 }, new[] { gm.HPTruck, gm.HPTrailer }.Concat (gm.HPTurret));
		Assert.Equal ((3, 1), (Count ("hit(Clone)"), Count ("ricochet(Clone)")));
		Assert.Equal (0, Count ("bulletEnemy(Clone)"));
		for (int i = 0; i < 3; i++)
			EnemyBullet ("Turret2");
		Assert.False (gm.turretDestroyed[1]);
		EnemyBullet ("Turret2");
		Assert.Equal (new[] { false, true, false }, gm.turretDestroyed);
		for (int i = 0; i < 8; i++)
			EnemyBullet ("Trailer");
		Assert.Equal (GM.Gamestate.Playing, gm.state);
		EnemyBullet ("Trailer");
		Assert.Equal (GM.Gamestate.GameOver, gm.state);
	}

	void EnemyBullet (string target) {
		Spawn (Find ("EnemyCar").GetComponent<EnemyCar> ().bulletEnemy).SendMessage ("OnTriggerEnter", ColliderOf (target));
	}
}
