/*
 * Each frame while the game is playing, casts a ray from the mouse into the scene and turns the
 * selected turret's body toward the hit point. It then picks a cursor texture that shows whether
 * that point can be fired at, is a turret to select, or is out of reach. Holding the left button
 * fires the weapon installed on that turret, chosen by its weapon code, spending ammo in GM and
 * refreshing the GUI. Clicking a turret, number keys or the scroll wheel switch turrets. Flame
 * objects exist only after FlameOn has run, and the flame ramp fields are shared by all turrets.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour {
	/// <summary>
	/// Indexed by crosshairMode: 0 out of arc, 1 can fire, 2 over a turret selector, 5 cursor
	/// outside the aiming band; 3 and 4 are shown while clicking out of arc or with no ammo.
	/// </summary>
	public Texture2D[] crosshair;
	public Transform[] turret;
	public Transform[] activeTurret;
	public Transform[] base_rb;
	public Transform[] turretCamera;
	public Transform cameraPos;
	public Camera mainCamera;
	/// <summary>
	/// Index 0 to 2 of the controlled turret into every per-turret array.
	/// </summary>
	public int selected;
	/// <summary>
	/// Seconds a thrown object is aimed to take to reach the hit point; Throw divides by it, so it
	/// must not be zero.
	/// </summary>
	public float flyingTime;
	public GameObject fire;
	public GameObject rpgFire;
	public GameObject SFX;
	public GameObject bulletMachinegun;
	public GameObject bulletShotgun;
	public GameObject bulletMinigun;
	public GameObject bottle;
	public GameObject grenade;
	public GameObject flameThrower;
	public GameObject rpg;
	public GameObject gui;
	/// <summary>
	/// Last raycast result, read by the firing code and Throw; it is only refreshed on frames where
	/// the ray hits something.
	/// </summary>
	public RaycastHit hit;

	/// <summary>
	/// One row per turret holding two (min, max) yaw ranges in degrees relative to the turret;
	/// turret 0 uses only its first pair.
	/// </summary>
	private float[,] turretRotLimit;
	private float turretGlobalRot;
	private float lookRot;
	/// <summary>
	/// Seconds since the last shot; it grows every playing frame and each weapon resets it when it
	/// fires.
	/// </summary>
	private float fireInterval;
	/// <summary>
	/// Flame-thrower ramp values that grow while firing and decay after release.
	/// </summary>
	private float flameSpeed,flameSize,flameHeight;
	private bool isThrowing;
	private bool isFlameThrowing;
	private int crosshairMode;
	private Transform[] body;
	private Transform[] muzzle;
	private Vector2 hotSpot;
	private Vector3 mousePos;
	private Vector3 worldMousePos;
	private GameObject hitObject;
	private GameObject[] flame;
	private CapsuleCollider[] flameCol;
	private ParticleSystem[] flameParticle;
	private Quaternion q;
	private GM gm;

	void Start () {
		hotSpot = new Vector2(32, 32);
		crosshairMode = 0;
		selected = 0;
		// Turret 0 fires anywhere except the rear 70 degrees; turret 1 only sideways (20 to 160 on
		// either side); turret 2 anywhere except within 35 degrees of straight ahead.
		turretRotLimit = new float[3, 4]{{-145, 145, 0, 0}, {20, 160, -160, -20}, {-180, -35, 35, 180}};
		body = new Transform[3];
		muzzle = new Transform[3];
		flame = new GameObject[3];
		flameCol = new CapsuleCollider[3];
		flameParticle = new ParticleSystem[3];
		// Every turret needs children at "Body" and "Body/Muzzle"; all markers and cameras are
		// hidden first so only the selected turret's stay on.
		for (int i = 0; i < 3; i++) {
			body[i] = turret[i].FindChild ("Body");
			muzzle[i] = turret[i].FindChild ("Body/Muzzle");
			activeTurret[i].gameObject.SetActive (false);
			turretCamera[i].gameObject.SetActive (false);
		}
		activeTurret[selected].gameObject.SetActive (true);
		turretCamera[selected].gameObject.SetActive (true);
		gm = GameObject.Find ("GM").GetComponent<GM> ();
		gui.GetComponent<GUIControl> ().GUIInitialize ();
	}

	void Update () {
		switch(gm.state){
		case GM.Gamestate.Playing:
			Vector2 cursorPos = Input.mousePosition;
			Ray ray = mainCamera.ScreenPointToRay (cursorPos);
			// With nothing within 100 units, the rest of the Playing case is skipped: no aiming,
			// cursor change, firing or turret switching that frame.
			if (!Physics.Raycast (ray, out hit, 100.0f))
				break;
			hitObject = hit.collider.gameObject;
			// Yaw of the hit point as seen from the turret, taken from a look rotation toward the
			// point in the turret's local space, so it is 0 to 360.
			lookRot = Quaternion.LookRotation (turret [selected].InverseTransformPoint (hit.point)).eulerAngles.y;

			// Wraps the yaw into -180 to 180 to match the limit table, e.g. 300 becomes -60.
			if (lookRot > 180)
				lookRot -= 360;
			switch (selected) {
			case 0:
				// Strict comparisons, so a yaw exactly on a limit counts as out of arc.
				if (turretRotLimit [selected, 0] < lookRot && turretRotLimit [selected, 1] > lookRot)
					crosshairMode = 1;
				else
					crosshairMode = 0;
				break;
			case 1:
				if (turretRotLimit [selected, 0] < lookRot && turretRotLimit [selected, 1] > lookRot || turretRotLimit [selected, 2] < lookRot && turretRotLimit [selected, 3] > lookRot)
					crosshairMode = 1;
				else
					crosshairMode = 0;
				break;
			case 2:
				if (turretRotLimit [selected, 0] < lookRot && turretRotLimit [selected, 1] > lookRot || turretRotLimit [selected, 2] < lookRot && turretRotLimit [selected, 3] > lookRot)
					crosshairMode = 1;
				else
					crosshairMode = 0;
				break;
			}
			// Only a horizontal band of the screen aims; at a width of 1280 that is x from 240 to
			// about 740.
			if (cursorPos.x < Screen.width * 0.1875f || cursorPos.x > Screen.width * 0.5781f)
				crosshairMode = 5;
			
			// These overrides run in order, so a destroyed turret shows mode 0 even over a
			// selector.
			if (hitObject.tag == "TurretSelect")
				crosshairMode = 2;
			if (gm.turretDestroyed [selected])
				crosshairMode = 0;
			// The body turns toward the cursor even when the point is out of arc; the turret's own
			// local yaw is added to the look angle.
			body [selected].localRotation = Quaternion.Euler (0, lookRot + turret [selected].localRotation.eulerAngles.y, 0);
			Cursor.SetCursor (crosshair [crosshairMode], hotSpot, CursorMode.ForceSoftware);

			// It keeps growing while nothing fires, so the first shot after a pause is not
			// delayed.
			fireInterval += Time.deltaTime;

			// Mode 5 has no case here, so clicking outside the aiming band does nothing.
			if (Input.GetMouseButton (0) && !gm.turretDestroyed[selected]) {
				switch (crosshairMode) {
				case 0:
					Cursor.SetCursor (crosshair [3], hotSpot, CursorMode.ForceSoftware);
					FlameCheck ();
					break;
				case 1:
					// The ammo slot is installedWeapon[selected]; ownedWeapon maps that slot to a
					// weapon code 1 to 7 handled below.
					if (gm.ammo [gm.installedWeapon[selected]] < 1) {
						Cursor.SetCursor (crosshair [4], hotSpot, CursorMode.ForceSoftware);
						FlameCheck ();
					} else {
						switch (gm.ownedWeapon [gm.installedWeapon[selected]]) {
						// Codes 1 and 2 are thrown with Throw at most every 0.5 seconds.
						case 1:
							if (fireInterval > 0.5f)
								Throw (bottle);
							break;
						case 2:
							if (fireInterval > 0.5f)
								Throw (grenade);
							break;
						case 3:
							if (fireInterval > 0.1f) {
								Instantiate (fire, muzzle [selected].position, Quaternion.identity);
								// Shots travel from the muzzle toward the hit point and receive
								// the base rigidbody's velocity.
								GameObject bullet = (GameObject)Instantiate (bulletMachinegun, muzzle [selected].position, Quaternion.LookRotation (hit.point - muzzle [selected].position));
								bullet.GetComponent<Bullet> ().InitialVelocity (base_rb [selected].GetComponent<Rigidbody> ().velocity);
								GameObject sfx = (GameObject)Instantiate (SFX, cameraPos.position, Quaternion.identity);
								sfx.GetComponent<SFX3D> ().Initialize (0, 1.5f, 0.7f);
								fireInterval = 0f;
								gm.ammo [gm.installedWeapon[selected]] -= 1;
								gui.GetComponent<GUIControl>().TurretStat(selected);
							}
							break;
						case 4:
							if (fireInterval > 0.8f) {
								Instantiate (fire, muzzle [selected].position, Quaternion.identity);
								q = Quaternion.LookRotation (hit.point - muzzle [selected].position);
								// Nine pellets for i from -4 to 4, spread in yaw from +20 to -20
								// degrees in 5-degree steps, costing one ammo per blast.
								for (int i = -4; i < 5; i++) {
									Quaternion pelletRot = Quaternion.Euler (q.eulerAngles.x, q.eulerAngles.y - i * 5, q.eulerAngles.z);
									GameObject bullet = (GameObject)Instantiate (bulletShotgun, muzzle [selected].position, pelletRot);
									bullet.GetComponent<Bullet> ().InitialVelocity (base_rb [selected].GetComponent<Rigidbody> ().velocity);
								}
								GameObject sfx = (GameObject)Instantiate (SFX, cameraPos.position, Quaternion.identity);
								sfx.GetComponent<SFX3D> ().Initialize (3, 0.9f, 1f);
								gm.ammo [gm.installedWeapon[selected]]--;
								gui.GetComponent<GUIControl>().TurretStat(selected);
								fireInterval = 0f;
							}
							break;
						case 5:
							flame [selected].transform.rotation = Quaternion.LookRotation (hit.point - muzzle [selected].position);
							// Height grows 12 per second, so full length 8 takes about 0.67
							// seconds; speed and size stop growing once past 30 and 5, so they can
							// overshoot by one frame's step.
							if (flameHeight < 8) {
								// Holding fireInterval at zero while the flame grows means no ammo
								// is spent until it reaches full length.
								fireInterval = 0;
								flameSpeed += flameSpeed>30? 0:Time.deltaTime * 80;
								flameSize += flameSize>5? 0:Time.deltaTime * 10;
								flameHeight += Time.deltaTime * 12;
								flameParticle [selected].startSpeed = flameSpeed;
								flameParticle [selected].startSize = flameSize;
								flameCol [selected].height = flameHeight;
								// Centering the capsule at half its height makes it reach forward
								// from the muzzle along local z.
								flameCol [selected].center = new Vector3 (0, 0, flameHeight * 0.5f);
								if (!flame [selected].GetComponent<AudioSource> ().isPlaying) {
									flame [selected].GetComponent<AudioSource> ().Play ();
								}
							}
							// At full length one ammo is spent each time more than 0.03 seconds
							// have passed.
							if (fireInterval > 0.03f) {
								fireInterval = 0;
								gm.ammo [gm.installedWeapon[selected]] -= 1;
								gui.GetComponent<GUIControl>().TurretStat(selected);
							}
							break;
						case 6:
							// The 0.05-second gap allows up to 20 minigun shots per second,
							// against 10 for the machine gun.
							if (fireInterval > 0.05f) {
								Instantiate (fire, muzzle [selected].position, Quaternion.identity);
								GameObject bullet = (GameObject)Instantiate (bulletMinigun, muzzle [selected].position, Quaternion.LookRotation (hit.point - muzzle [selected].position));
								bullet.GetComponent<Bullet> ().InitialVelocity (base_rb [selected].GetComponent<Rigidbody> ().velocity);
								GameObject sfx = (GameObject)Instantiate (SFX, cameraPos.position, Quaternion.identity);
								sfx.GetComponent<SFX3D> ().Initialize (0, 2f, 0.7f);
								fireInterval = 0f;
								gm.ammo [gm.installedWeapon[selected]] -= 1;
								gui.GetComponent<GUIControl>().TurretStat(selected);
							}
							break;
						case 7:
							if (fireInterval > 1f) {
								Instantiate(rpgFire,muzzle[selected].position,Quaternion.identity);
								GameObject r = (GameObject)Instantiate (rpg, muzzle [selected].position, Quaternion.LookRotation (hit.point - muzzle [selected].position));
								r.GetComponent<Rocket> ().InitialVelocity (base_rb [selected].GetComponent<Rigidbody> ().velocity);
								fireInterval = 0;
								gm.ammo [gm.installedWeapon[selected]] -= 1;
								gui.GetComponent<GUIControl>().TurretStat(selected);
							}
							break;
						}
						break;
					}
					break;
				case 2:
					// Clicking a selector switches to the turret whose object was hit.
					for (int i = 0; i < 3; i++) {
						if (hitObject==turret[i].gameObject)
							TurretSelect (i);
					}
					break;
				}
			} else {
				// After release the flame shrinks at the same rates; once height reaches zero,
				// speed and size reset to 1 and the sound stops.
				if (gm.ownedWeapon [gm.installedWeapon[selected]] == 5) {
					if (flameHeight > 0) {
						flameSpeed -= flameSpeed<1? 0:Time.deltaTime * 80;
						flameSize -= flameSize<1? 0:Time.deltaTime * 10;
						flameHeight -= Time.deltaTime * 12;
						flameParticle [selected].startSpeed = flameSpeed;
						flameParticle [selected].startSize = flameSize;
						flameCol [selected].height = flameHeight;
						flameCol [selected].center = new Vector3 (0, 0, flameHeight * 0.5f);
					} else {
						flameHeight = 0;
						flameSpeed = 1;
						flameSize = 1;
						flame [selected].GetComponent<AudioSource> ().Stop ();
					}
				}
			}
			if (Input.GetKeyDown (KeyCode.Alpha1))
				TurretSelect (0);
			if (Input.GetKeyDown (KeyCode.Alpha2))
				TurretSelect (1);
			if (Input.GetKeyDown (KeyCode.Alpha3))
				TurretSelect (2);
			// Scrolling down selects the next turret and up the previous, stopping at 0 and 2.
			float deltaScroll = Input.GetAxis ("Mouse ScrollWheel");
			if (deltaScroll < 0.0f && selected != 2)
				TurretSelect (selected + 1);
			else if (deltaScroll > 0.0f && selected != 0)
				TurretSelect (selected - 1);
			break;
		case GM.Gamestate.WeaponSelect:
			// Passing a null texture restores the system cursor outside play.
			Cursor.SetCursor (null, hotSpot, CursorMode.ForceSoftware);
			break;
		case GM.Gamestate.Checkpoint:
			Cursor.SetCursor (null, hotSpot, CursorMode.ForceSoftware);
			break;
		case GM.Gamestate.Stopped:
			Cursor.SetCursor (null, hotSpot, CursorMode.ForceSoftware);
			break;
		case GM.Gamestate.GameOver:
			Cursor.SetCursor (null, hotSpot, CursorMode.ForceSoftware);
			break;
		}
	}

	/// <summary>
	/// Resets the outgoing turret's flame before switching, then moves the marker, camera and GUI
	/// to the new turret.
	/// </summary>
	void TurretSelect(int sel){
		FlameCheck ();
		activeTurret [selected].gameObject.SetActive (false);
		turretCamera [selected].gameObject.SetActive (false);
		selected = sel;
		activeTurret [selected].gameObject.SetActive (true);
		turretCamera [selected].gameObject.SetActive (true);
		gui.GetComponent<GUIControl>().TurretChange(selected);
	}
	void Throw(GameObject obj){
		// The launch solves plain projectile motion: horizontal speed covers dist in flyingTime,
		// and vy = (g·t²/2 − height drop)/t lands at the target height. E.g. t = 1, dist = 10 and
		// a muzzle 2 above the target give vy = 2.9, vxz = 10, v ≈ 10.41 and pitch ≈ 16.2 degrees.
		float dist = Mathf.Sqrt (Mathf.Pow((muzzle [selected].position.x - hit.point.x), 2) + Mathf.Pow((muzzle [selected].position.z - hit.point.z), 2));
		float vy = (Mathf.Pow (flyingTime, 2) * 9.8f / 2 - (muzzle [selected].position.y - hit.point.y)) / flyingTime;
		float vxz = dist / flyingTime;
		float v = Mathf.Sqrt (Mathf.Pow (vy, 2) + Mathf.Pow (vxz, 2));
		float pitch = Mathf.Rad2Deg * Mathf.Atan (vy / vxz);

		// Pitch is negated because a positive x rotation tilts forward downward; yaw comes from
		// the muzzle, which already faces the cursor.
		GameObject g = (GameObject)Instantiate (obj, muzzle [selected].position, Quaternion.Euler (-pitch, muzzle [selected].rotation.eulerAngles.y, 0));
		g.GetComponent<Rigidbody> ().velocity = g.transform.forward * v + base_rb [selected].GetComponent<Rigidbody> ().velocity;
		// Spin grows with the throw distance.
		g.GetComponent<Rigidbody> ().AddTorque (g.transform.right * dist * 2 + g.transform.forward * dist);
		
		fireInterval = 0;
		gm.ammo [gm.installedWeapon[selected]]--;
		gui.GetComponent<GUIControl>().TurretStat(selected);
	}
	/// <summary>
	/// The flame is parented to the muzzle so it follows the turret's aim; its particle system and
	/// collider are cached for the ramp code.
	/// </summary>
	public void FlameOn(int i){
		flame[i] = (GameObject)Instantiate (flameThrower,muzzle[i].position,muzzle[i].transform.rotation);
		flame[i].transform.SetParent (muzzle[i]);
		flameParticle[i] = flame [i].GetComponent<ParticleSystem> ();
		flameParticle[i].startSpeed = 1f;
		flameParticle [i].startSize = 1;
		flameCol [i] = flame [i].GetComponent<CapsuleCollider> ();
	}
	/// <summary>
	/// Snaps the selected turret's flame to idle only when its installed weapon is the flame
	/// thrower; the shared ramp fields are left unchanged.
	/// </summary>
	void FlameCheck(){
		if (gm.ownedWeapon [gm.installedWeapon[selected]] == 5) {
			flameParticle[selected].startSpeed = 1f;
			flameParticle [selected].startSize = 1;
			flameCol [selected].height = 0f;
			flameCol [selected].center = Vector3.zero;
			flame[selected].GetComponent<AudioSource> ().Stop ();
		}
	}
}
