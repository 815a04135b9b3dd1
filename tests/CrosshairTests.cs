using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrosshairTests : Play {
	int Aim (int turret, Vector3 pixel) {
		ch.selected = turret;
		Input.mousePosition = pixel;
		Frames (1);
		return CursorShown ();
	}

	[Fact]
	public void AimTurnsTheBodyAndTheCursorTellsWhereItPoints () {
		Scene (3, 4, 5);
		Assert.Equal (1, Aim (0, Ground (-10, 10)));
		Near (Dir (new Vector3 (0, 0, 2), new Vector3 (-10, 0, 10)), ch.turret[0].FindChild ("Body").forward);
		Assert.Equal (0, Aim (0, Ground (1, -20)));
		Assert.Equal (new[] { 1, 1, 0 }, new[] { Aim (1, Ground (6, -2)), Aim (1, Ground (-10, -2)), Aim (1, Ground (0, 10)) });
		Assert.Equal (new[] { 1, 1, 0 }, new[] { Aim (2, Ground (5, -20)), Aim (2, Ground (-8, -15)), Aim (2, Ground (0, 10)) });
		Assert.Equal (2, Aim (0, new Vector3 (640, 327, 0)));
		Assert.Equal (new[] { 5, 5 }, new[] { Aim (0, Ground (7, 0)), Aim (0, Ground (-26, 0)) });
		gm.turretDestroyed[2] = true;
		Assert.Equal (0, Aim (2, Ground (-8, -15)));
		Find ("Ground").SetActive (false);
		Assert.Equal (0, Aim (0, Ground (-6, 10)));
	}

	// Fires for three gaps (no gap is a multiple of 0.03) at ground 10 off and 2 below the muzzle.
	GameObject FireThree (int weapon, float gap, string shot, int perShot, int clip, float pitch, float volume) {
		Scene (weapon, 4, 5);
		Find ("Truck").GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 5);
		Input.mousePosition = Ground (-6, 10);
		Input.held.Add (KeyCode.Mouse0);
		int k = (int)(gap / 0.03f) + 1;
		Frames (k, 0.03f);
		GameObject first = Find (shot);
		if (clip < 0)
			Assert.Null (Find ("SFX(Clone)"));
		else
			Sounds (clip, pitch, volume);
		Frames (2 * k, 0.03f);
		Assert.Equal (3 * perShot, Count (shot));
		Assert.Equal ("97", Find ("Ammo1").GetComponent<Text> ().text);
		return first;
	}

	[Theory]
	[InlineData (3, 0.1f, "bulletMachinegun(Clone)", 0, 1.5f)]
	[InlineData (6, 0.05f, "bulletMinigun(Clone)", 0, 2f)]
	[InlineData (7, 1f, "rpg(Clone)", -1, 0f)]
	public void GunsFireAtTheHitPointCarryingTheBaseVelocity (int weapon, float gap, string shot, int clip, float pitch) {
		GameObject first = FireThree (weapon, gap, shot, 1, clip, pitch, 0.7f);
		Near (Dir (new Vector3 (0, 2, 2), ch.hit.point), first.transform.forward);
		Near (new Vector3 (0, 0, 5), first.GetComponent<Rigidbody> ().velocity - first.transform.forward * first.GetComponent<Bullet> ().speed);
	}

	[Fact]
	public void ShotgunFiresNinePelletsFiveDegreesApart () {
		FireThree (4, 0.8f, "bulletShotgun(Clone)", 9, 3, 0.9f, 1f);
		float aim = Quaternion.LookRotation (ch.hit.point - new Vector3 (0, 2, 2)).eulerAngles.y;
		float[] yaws = Engine.objects.Where (o => o.name == "bulletShotgun(Clone)").Take (9).Select (o => o.transform.rotation.eulerAngles.y).OrderBy (y => y).ToArray ();
		for (int i = 0; i < 9; i++)
			Assert.Equal (aim - 20 + 5 * i, yaws[i], 2);
	}

	[Theory]
	[InlineData (1, "bottle(Clone)")]
	[InlineData (2, "grenade(Clone)")]
	public void ThrowsLandOnTheHitPointAfterFlyingTime (int weapon, string shot) {
		Vector3 v = FireThree (weapon, 0.5f, shot, 1, -1, 0, 0).GetComponent<Rigidbody> ().velocity - new Vector3 (0, 0, 5);
		Assert.Equal (10.41f, v.magnitude, 2);
		Near (ch.hit.point, new Vector3 (0, 2, 2) + v * ch.flyingTime + new Vector3 (0, -4.9f, 0));
	}

	[Fact]
	public void FlamethrowerGrowsWhileHeldDrainsAtFullLengthAndShrinksOnRelease () {
		Scene (5, 4, 5);
		Input.mousePosition = Ground (-6, 10);
		Input.held.Add (KeyCode.Mouse0);
		Frames (30);
		GameObject flame = Find ("flameThrower(Clone)");
		CapsuleCollider col = flame.GetComponent<CapsuleCollider> ();
		Assert.Equal ((7.2f, true, 100), ((float)System.Math.Round (col.height, 1), flame.GetComponent<AudioSource> ().isPlaying, gm.ammo[0]));
		Assert.True (flame.GetComponent<ParticleSystem> ().startSpeed > 30);
		Frames (20);
		Assert.InRange (gm.ammo[0], 80, 99);
		Assert.Equal (gm.ammo[0].ToString (), Find ("Ammo1").GetComponent<Text> ().text);
		Input.held.Clear ();
		Frames (10);
		Assert.InRange (col.height, 5, 7);
		Assert.True (flame.GetComponent<AudioSource> ().isPlaying);
		Frames (30);
		Assert.False (flame.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void NoAmmoOutOfArcOrADestroyedTurretNeverFires () {
		Scene (3, 4, 5);
		gm.ammo[0] = 0;
		Input.mousePosition = Ground (-6, 10);
		Input.held.Add (KeyCode.Mouse0);
		Frames (10);
		Assert.Equal (4, CursorShown ());
		gm.ammo[0] = 100;
		Input.mousePosition = Ground (1, -20);
		Frames (10);
		Assert.Equal (3, CursorShown ());
		gm.turretDestroyed[0] = true;
		Input.mousePosition = Ground (-6, 10);
		Frames (10);
		Assert.Equal ((0, 0), (CursorShown (), Count ("bulletMachinegun(Clone)")));
	}

	void Only (int turret) {
		GameObject[] markers = Find ("GUI").GetComponent<GUIControl> ().turretMarker;
		Assert.Equal (turret, ch.selected);
		for (int j = 0; j < 3; j++)
			Assert.Equal (new[] { j == turret, j == turret, j == turret }, new[] { ch.activeTurret[j].gameObject.activeSelf, ch.turretCamera[j].gameObject.activeSelf, markers[j].activeSelf });
	}

	[Fact]
	public void KeysTheWheelAndAClickSwitchTurrets () {
		Scene (3, 4, 5);
		Input.mousePosition = Ground (-6, 10);
		Frames (1);
		Only (0);
		Input.pressed.Add (KeyCode.Alpha3);
		Frames (1);
		Only (2);
		foreach ((float scroll, int turret) in new[] { (-1f, 2), (1f, 1), (1f, 0), (1f, 0), (-1f, 1) }) {
			Input.axes["Mouse ScrollWheel"] = scroll;
			Frames (1);
			Only (turret);
		}
		Input.pressed.Add (KeyCode.Alpha1);
		Frames (1);
		Only (0);
		Input.mousePosition = new Vector3 (640, 327, 0);
		Input.held.Add (KeyCode.Mouse0);
		Frames (1);
		Only (1);
	}

	[Fact]
	public void OtherStatesShowTheSystemCursorAndNeitherAimNorFire () {
		Scene (3, 4, 5);
		Input.held.Add (KeyCode.Mouse0);
		Input.mousePosition = Ground (-10, 10);
		foreach (GM.Gamestate state in new[] { GM.Gamestate.WeaponSelect, GM.Gamestate.Checkpoint, GM.Gamestate.Stopped, GM.Gamestate.GameOver }) {
			gm.state = state;
			Cursor.current = ch.crosshair[1];
			Frames (10);
			Assert.Null (Cursor.current);
		}
		Near (Vector3.forward, ch.turret[0].FindChild ("Body").forward);
		Assert.Equal (0, Count ("bulletMachinegun(Clone)"));
	}
}
