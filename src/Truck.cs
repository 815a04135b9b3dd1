using UnityEngine;

public class Truck : MonoBehaviour {
	public float speed;
	GM gm;

	void Start () {
		gm = GameObject.Find ("GM").GetComponent<GM> ();
	}

	public void Damaged () {
		if (gm.HPTruck <= 0 || gm.HPTrailer <= 0)
			gm.state = GM.Gamestate.GameOver;
	}

	public void TurretDamaged (int i) {
		if (gm.HPTurret[i] <= 0)
			gm.turretDestroyed[i] = true;
	}
}
