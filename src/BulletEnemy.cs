/*
 * Enemy bullet that moves like the player's; on trigger contact it subtracts damage from the
 * truck, trailer or turret hit points held in GM, tells the Truck, and destroys itself, while
 * other tags give a ricochet.
 */
using UnityEngine;

public class BulletEnemy : MonoBehaviour
{
	public GameObject ricochet, hit;
	public int speed, damage;
	Transform _transform;
	Vector3 initialVelocity;
	Rigidbody rb;
	Truck truck;
	GUI gui;
	GM gm;


	void Start ()
	{
		_transform = transform;
		rb = GetComponent<Rigidbody>();
		// Objects named Truck and GM must exist when the bullet starts.
		truck = GameObject.Find("Truck").GetComponent<Truck>();
		gm = GameObject.Find("GM").GetComponent<GM>();
	}

	void FixedUpdate ()
	{
		rb.velocity = initialVelocity + _transform.forward * speed;
	}

	public void InitialVelocity(Vector3 velo) {
		initialVelocity = velo;
	}

	void OnTriggerEnter (Collider col)
	{
		switch (col.gameObject.tag) {
		case "Truck":
			Instantiate(hit, _transform.position, Quaternion.identity);
			gm.HPTruck -= damage;
			truck.Damaged();
			Destroy(gameObject);
			break;
		case "Trailer":
			Instantiate(hit, _transform.position, Quaternion.identity);
			gm.HPTrailer -= damage;
			truck.Damaged();
			Destroy(gameObject);
			break;
		case "Turret":
			Instantiate(hit, _transform.position, Quaternion.identity);
			// The seventh name character is a one-based turret number, so Turret2 gives 2 and
			// index 1 in HPTurret.
			int turretID = int.Parse(col.gameObject.name.Substring(6, 1));
			gm.HPTurret[turretID - 1] -= damage;
			truck.TurretDamaged(turretID - 1);
			Destroy(gameObject);
			break;
		default:
			Instantiate(ricochet, _transform.position, Quaternion.identity);
			Destroy(gameObject);
			break;
		}
	}
}
