/*
 * Moves a bullet along its facing plus a velocity inherited from the shooter, and on its first
 * trigger contact damages an enemy car or spawns a ricochet, then destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public GameObject ricochet, hit;
	public int speed, damage;
	Transform _transform;
	Vector3 initialVelocity;
	Rigidbody rb;

	void Start ()
	{
		_transform = transform;
		rb = GetComponent<Rigidbody>();
	}

	void FixedUpdate ()
	{
		// Velocity is reset every physics step, so forces never change the bullet's path.
		rb.velocity = initialVelocity + _transform.forward * speed;
	}

	public void InitialVelocity(Vector3 velo) {
		initialVelocity = velo;
	}

	void OnTriggerEnter (Collider col)
	{
		switch (col.gameObject.tag) {
		case "Enemy":
			EnemyCar enemyCar = col.gameObject.transform.parent.parent.GetComponent<EnemyCar> ();
			enemyCar.hitPoints -= damage;
			Instantiate(hit, _transform.position, Quaternion.identity);
			Destroy(gameObject);
			break;
		default:
			Instantiate(ricochet, _transform.position, Quaternion.identity);
			Destroy(gameObject);
			break;
		}
	}
}
