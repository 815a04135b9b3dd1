/*
 * Each test builds its own scene with Scene (3, 4, 5) and then advances it frame by frame through
 * the Play base class. It checks cameras, the bottle, the danger icon and the enemy car by finding
 * objects by name and reading their transforms, components and spawned clones. Some tests call
 * collision and trigger handlers directly by message name with SendMessage, so no physics contact
 * is needed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : Play {
	[Fact]
	public void OrbitRigYawsPitchesBetweenTheLimitsAndNeverRolls () {
		Scene (3, 4, 5);
		Frames (1);
		Transform rig = Find ("CameraCenter").transform;
		rig.GetComponent<AutoCamera> ().upDownSpeed = 20;
		// low starts at 360 and high at 0 so the first sampled pitch replaces both.
		float yaw = rig.rotation.eulerAngles.y, low = 360, high = 0;
		Frames (10);
		// Ten frames add 4 degrees of yaw, compared to one decimal place.
		Assert.Equal (yaw + 4, rig.rotation.eulerAngles.y, 1);
		for (int i = 0; i < 1000; i++) {
			Frames (1);
			Vector3 e = rig.rotation.eulerAngles;
			low = System.Math.Min (low, e.x);
			high = System.Math.Max (high, e.x);
			Assert.Equal (0, e.z, 2);
		}
		// Over 1000 frames the pitch must reach both limits, 10 and 60 after rounding.
		Assert.Equal ((10.0, 60.0), (System.Math.Round (low), System.Math.Round (high)));
	}

	[Fact]
	public void OrbitZoomStepsHalfADegreeAFrameAndSnapsToTheBounds () {
		Scene (3, 4, 5);
		Camera orbit = Find ("OrbitCamera").GetComponent<Camera> ();
		// Clears held keys so only one key is down, then sets the starting field of view before
		// running frames.
		float Zoom (KeyCode key, float from, int frames) {
			Input.held.Clear ();
			Input.held.Add (key);
			orbit.fieldOfView = from;
			Frames (frames);
			return orbit.fieldOfView;
		}
		// From 60, four frames give 58 or 62 (half a degree each); 19.8 and 90.2 snap to 20 and 90
		// after one frame.
		Assert.Equal (new[] { 58f, 20f, 62f, 90f }, new[] { Zoom (KeyCode.KeypadPlus, 60, 4), Zoom (KeyCode.KeypadPlus, 19.8f, 1), Zoom (KeyCode.KeypadMinus, 60, 4), Zoom (KeyCode.KeypadMinus, 90.2f, 1) });
	}

	[Fact]
	public void MapCameraLooksDownFrom50AboveWithTheTrucksHeadingUp () {
		Scene (3, 4, 5);
		Transform truck = Find ("Truck").transform, map = Find ("MapCamera").transform;
		truck.position = new Vector3 (5, 0, 7);
		truck.rotation = Quaternion.Euler (0, 30, 0);
		truck.GetComponent<Truck> ().speed = 60;
		Frames (1);
		// The map camera is offset from CameraPos, not from the truck.
		Near (Find ("CameraPos").transform.position + new Vector3 (0, 50, 0), map.position);
		Near (new Vector3 (0, -1, 0), map.forward);
		Near (truck.forward, map.rotation * Vector3.up);
		Assert.Equal (60, map.GetComponent<Camera> ().fieldOfView);
	}

	[Fact]
	public void BottleOnContactSoundsLeavesAFirewallExplodesAndGoes () {
		Scene (3, 4, 5);
		GameObject bottle = Spawn (ch.bottle);
		bottle.SendMessage ("OnCollisionEnter", new Collision ());
		Sounds (2, 1.5f, 0.7f);
		foreach (string left in new[] { "SFX(Clone)", "firewall(Clone)", "bottleMesh fragments" })
			Near (bottle.transform.position, Find (left).transform.position);
		Assert.False (bottle.activeSelf);
	}

	[Fact]
	public void DangerIconShowsWhileTheTruckIsInsideTheTrigger () {
		Scene (3, 4, 5);
		Frames (1);
		GameObject sensor = Find ("DangerSensor"), icon = Find ("DangerIcon");
		string Shown () => icon.GetComponent<Animator> ().GetBool ("Danger") + " " + icon.GetComponent<Image> ().sprite?.name;
		sensor.SendMessage ("OnTriggerEnter", ColliderOf ("Trailer"));
		// The trailer does not count, and with no sprite yet the name part is empty.
		Assert.Equal ("False ", Shown ());
		sensor.SendMessage ("OnTriggerEnter", ColliderOf ("Truck"));
		sensor.SendMessage ("OnTriggerExit", ColliderOf ("Trailer"));
		Assert.Equal ("True danger", Shown ());
		sensor.SendMessage ("OnTriggerExit", ColliderOf ("Truck"));
		// After the truck leaves, the flag clears but the danger sprite stays.
		Assert.Equal ("False danger", Shown ());
	}

	[Fact]
	public void EnemyCarFiresAtTheTruckEveryIntervalAndGoesAtZeroHitPoints () {
		Scene (3, 4, 5);
		GameObject car = Find ("EnemyCar");
		car.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 3);
		// Sixty-six frames of 0.03 seconds (1.98 seconds) fire nothing; the next frame fires the
		// first bullet.
		Frames (66, 0.03f);
		Assert.Equal (0, Count ("bulletEnemy(Clone)"));
		Frames (1, 0.03f);
		GameObject bullet = Find ("bulletEnemy(Clone)");
		Frames (67, 0.03f);
		Assert.Equal (2, Count ("bulletEnemy(Clone)"));
		Near (Dir (Find ("EnemyMuzzle").transform.position, Find ("Truck").transform.position), bullet.transform.forward);
		// The bullet's velocity is the car's (0, 0, 3) plus 40 along its forward.
		Near (new Vector3 (0, 0, 3), bullet.GetComponent<Rigidbody> ().velocity - bullet.transform.forward * 40);
		for (int i = 0; i < 10; i++) {
			Assert.True (car.activeSelf);
			Spawn (ch.bulletMachinegun).SendMessage ("OnTriggerEnter", ColliderOf ("EnemyBody"));
		}
		Frames (1);
		Assert.False (car.activeSelf);
	}
}
