using UnityEngine;

public class EnemyCar : MonoBehaviour {
	public int hitPoints;
	public float interval;
	public Transform muzzle;
	public GameObject bulletEnemy;
	float fireInterval;
	Transform truck;

	void Start () {
		truck = GameObject.Find ("Truck").transform;
	}

	void Update () {
		if (hitPoints <= 0) {
			Destroy (gameObject);
			return;
		}
		fireInterval += Time.deltaTime;
		if (fireInterval > interval) {
			GameObject bullet = (GameObject)Instantiate (bulletEnemy, muzzle.position, Quaternion.LookRotation (truck.position - muzzle.position));
			bullet.GetComponent<BulletEnemy> ().InitialVelocity (GetComponent<Rigidbody> ().velocity);
			fireInterval = 0f;
		}
	}
}
