using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The start: plays the engine's part on the stand-in in stubs/.
public static class Program {
	static GM gm;
	static Crosshair crosshair;
	static EnemyCar enemy;
	static Dictionary<string, int> seen = new Dictionary<string, int> ();

	static GameObject Obj (string name, float x, float y, float z, Transform parent = null, string tag = "Untagged") {
		GameObject g = new GameObject (name) { tag = tag };
		g.transform.SetParent (parent);
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	static GameObject Prefab (string name) {
		GameObject g = new GameObject (name);
		g.SetActive (false);
		return g;
	}

	static void Box (GameObject g, float y, float x, float height, float z) {
		BoxCollider b = g.AddComponent<BoxCollider> ();
		b.center = new Vector3 (0, y, 0);
		b.size = new Vector3 (x, height, z);
	}

	static GameObject Shot<T> (string name, int speed, int damage) where T : MonoBehaviour, new() {
		dynamic b = Prefab (name).AddComponent<T> ();
		b.speed = speed;
		b.damage = damage;
		b.hit = Prefab ("hit");
		b.ricochet = Prefab ("ricochet");
		b.gameObject.AddComponent<Rigidbody> ();
		return b.gameObject;
	}

	// The truck at the origin heading +z, the main camera 40 above it looking down, the enemy car
	// on its left. weapons: the weapon codes (1-7) in turrets 1, 2 and 3.
	public static void Scene (int[] weapons) {
		Engine.Reset ();
		gm = Obj ("GM", 0, 0, 0).AddComponent<GM> ();
		gm.HPTruck = gm.HPTrailer = 100;
		gm.HPTurret = new int[] { 50, 50, 50 };
		gm.ammo = new int[] { 100, 100, 100 };
		gm.installedWeapon = new int[] { 0, 1, 2 };
		gm.ownedWeapon = weapons;
		gm.turretDestroyed = new bool[3];

		GameObject truck = Obj ("Truck", 0, 0, 0, null, "Truck");
		truck.AddComponent<Truck> ();
		truck.AddComponent<Rigidbody> ();
		Box (truck, 0.75f, 3, 1.5f, 6);
		Obj ("CameraPos", 0, 2, 0, truck.transform);
		Box (Obj ("Trailer", 0, 0, -9, truck.transform, "Trailer"), 0.75f, 3, 1.5f, 10);
		Box (Obj ("Ground", 0, -0.5f, 0), 0, 400, 1, 400);

		crosshair = Obj ("Main Camera", 0, 40, 0).AddComponent<Crosshair> ();
		crosshair.transform.rotation = Quaternion.Euler (90, 0, 0);
		crosshair.mainCamera = crosshair.gameObject.AddComponent<Camera> ();
		crosshair.crosshair = Enumerable.Range (0, 6).Select (i => new Texture2D { name = "crosshair" + i }).ToArray ();
		crosshair.cameraPos = truck.transform.FindChild ("CameraPos");
		crosshair.flyingTime = 1;
		GUIControl gui = Obj ("GUI", 0, 0, 0).AddComponent<GUIControl> ();
		gui.crosshair = crosshair;
		crosshair.gui = gui.gameObject;
		crosshair.turret = new Transform[3];
		crosshair.activeTurret = new Transform[3];
		crosshair.turretCamera = new Transform[3];
		crosshair.base_rb = new Transform[] { truck.transform, truck.transform, truck.transform };
		gui.turretText = new Text[3];
		gui.turretMarker = new GameObject[3];
		float[] z = { 2, -2, -9 };
		for (int i = 0; i < 3; i++) {
			string n = (i + 1).ToString ();
			GameObject t = Obj ("TurretSelect" + n, 0, 1.5f, z[i], truck.transform, "TurretSelect");
			Box (t, 0, 2, 2, 2);
			Obj ("Muzzle", 0, 0.5f, 0, Obj ("Body", 0, 0, 0, t.transform).transform);
			Box (Obj ("Turret" + n, 0, 0, 0, t.transform, "Turret"), 0, 1, 1, 1);
			crosshair.turret[i] = t.transform;
			crosshair.activeTurret[i] = Obj ("ActiveTurret" + n, 0, 2, 0, t.transform).transform;
			crosshair.turretCamera[i] = Obj ("TurretCamera" + n, 0, 3, -4, t.transform).AddComponent<Camera> ().transform;
			gui.turretText[i] = Obj ("Ammo" + n, 0, 0, 0, gui.transform).AddComponent<Text> ();
			gui.turretMarker[i] = Obj ("Marker" + n, 0, 0, 0, gui.transform);
		}

		GameObject sfx = Prefab ("SFX");
		sfx.AddComponent<AudioSource> ();
		sfx.AddComponent<SFX3D> ().clips = new float[] { 0.3f, 0.5f, 1.2f, 0.6f }.Select (l => new AudioClip { length = l }).ToArray ();
		crosshair.SFX = sfx;
		crosshair.fire = Prefab ("fire");
		crosshair.rpgFire = Prefab ("rpgFire");
		crosshair.bulletMachinegun = Shot<Bullet> ("bulletMachinegun", 80, 10);
		crosshair.bulletShotgun = Shot<Bullet> ("bulletShotgun", 60, 5);
		crosshair.bulletMinigun = Shot<Bullet> ("bulletMinigun", 90, 5);
		crosshair.rpg = Shot<Rocket> ("rpg", 30, 50);
		Bottle bottle = Prefab ("bottle").AddComponent<Bottle> ();
		bottle.SFX = sfx;
		bottle.firewall = Prefab ("firewall");
		bottle.gameObject.AddComponent<Rigidbody> ();
		Obj ("bottleMesh", 0, 0, 0, bottle.transform).AddComponent<MeshExploder> ();
		crosshair.bottle = bottle.gameObject;
		crosshair.grenade = Prefab ("grenade");
		crosshair.grenade.AddComponent<Rigidbody> ();
		crosshair.flameThrower = Prefab ("flameThrower");
		crosshair.flameThrower.AddComponent<ParticleSystem> ();
		crosshair.flameThrower.AddComponent<CapsuleCollider> ();
		crosshair.flameThrower.AddComponent<AudioSource> ();

		Obj ("MapCamera", 0, 0, 0).AddComponent<Camera1> ().gameObject.AddComponent<Camera> ();
		AutoCamera orbit = Obj ("CameraCenter", 0, 0, 0).AddComponent<AutoCamera> ();
		orbit.transform.rotation = Quaternion.Euler (30, 0, 0);
		orbit.cameraCenter = orbit.transform;
		orbit.outerCamera = Obj ("OrbitCamera", 0, 0, -30, orbit.transform);
		orbit.outerCamera.AddComponent<Camera> ();
		orbit.lowerLimit = 10;
		orbit.upperLimit = 60;

		enemy = Obj ("EnemyCar", -10, 0, 5).AddComponent<EnemyCar> ();
		enemy.gameObject.AddComponent<Rigidbody> ();
		enemy.hitPoints = 100;
		enemy.interval = 2;
		enemy.muzzle = Obj ("EnemyMuzzle", 0, 1.5f, 0, enemy.transform).transform;
		Box (Obj ("EnemyBody", 0, 0, 0, Obj ("Chassis", 0, 0, 0, enemy.transform).transform, "Enemy"), 0.75f, 2, 1.5f, 4);
		enemy.bulletEnemy = Shot<BulletEnemy> ("bulletEnemy", 40, 10);
		DangerSensor sensor = Obj ("DangerSensor", 0, 0, 0, enemy.transform).AddComponent<DangerSensor> ();
		sensor.sprite = new Sprite { name = "danger" };
		sensor.dangerIcon = Obj ("DangerIcon", 0, 0, 0, gui.transform);
		sensor.dangerIcon.AddComponent<Animator> ();
		sensor.dangerIcon.AddComponent<Image> ();
	}

	public static void Main (string[] args) {
		Scene (args.Length == 3 ? args.Select (int.Parse).ToArray () : new int[] { 3, 4, 5 });
		Report ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Input.held.Clear ();
			List<KeyCode> pressed = new List<KeyCode> ();
			float scroll = 0;
			int frames = 1;
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < w.Length; i++) {
				string word = w[i];
				try {
					switch (word) {
					case "mouse":
						Input.mousePosition = new Vector3 (float.Parse (w[++i]), float.Parse (w[++i]), 0);
						break;
					case "hold":
						Input.held.Add (Enum.Parse<KeyCode> (w[++i]));
						break;
					case "press":
						pressed.Add (Enum.Parse<KeyCode> (w[++i]));
						break;
					case "scroll":
						scroll = float.Parse (w[++i]);
						break;
					case "hit":
					case "leave":
						i += 2;
						GameObject a = GameObject.Find (w[i - 1]);
						Collider c = GameObject.Find (w[i]).GetComponent<Collider> ();
						a.SendMessage (word == "hit" ? "OnTriggerEnter" : "OnTriggerExit", c);
						if (word == "hit")
							a.SendMessage ("OnCollisionEnter", new Collision { collider = c });
						break;
					case "frames":
						frames = int.Parse (w[++i]);
						break;
					default:
						throw new FormatException ();
					}
				} catch (Exception) {
					Console.WriteLine ("skipped: " + word);
				}
			}
			for (int f = 0; f < frames; f++) {
				Input.pressed.UnionWith (pressed);
				Input.axes["Mouse ScrollWheel"] = scroll;
				Engine.Frame (0.02f);
			}
			Console.WriteLine (Report ());
		}
	}

	// One line of what the player sees, and the objects that appeared (+) or went (-).
	static string Report () {
		Dictionary<string, int> now = Engine.objects.Where (o => o.activeInHierarchy).GroupBy (o => o.name).ToDictionary (g => g.Key, g => g.Count ());
		IEnumerable<string> changes = now.Keys.Union (seen.Keys).Select (n => (n, d: now.GetValueOrDefault (n) - seen.GetValueOrDefault (n))).Where (c => c.d != 0).Select (c => (c.d > 0 ? "+" : "") + c.d + " " + c.n).ToList ();
		seen = now;
		GUIControl gui = crosshair.gui.GetComponent<GUIControl> ();
		return string.Format ("{0} | cursor {1} | turret {2}, ammo {3} | truck {4} trailer {5} turrets {6} | enemy {7} | danger {8} | fov map {9} orbit {10} | {11}",
			gm.state, Cursor.current?.name ?? "system", crosshair.selected + 1, string.Join ("/", gui.turretText.Select (t => t.text)),
			gm.HPTruck, gm.HPTrailer, string.Join ("/", gm.HPTurret), enemy.hitPoints,
			GameObject.Find ("DangerIcon").GetComponent<Animator> ().GetBool ("Danger") ? "on" : "off",
			GameObject.Find ("MapCamera").GetComponent<Camera> ().fieldOfView, GameObject.Find ("OrbitCamera").GetComponent<Camera> ().fieldOfView,
			string.Join (" ", changes));
	}
}
