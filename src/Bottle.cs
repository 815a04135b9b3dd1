/*
 * On any collision the bottle spawns a sound effect and a firewall at its position, shatters its
 * child mesh and then removes itself.
 */
using UnityEngine;

public class Bottle : MonoBehaviour {
	public GameObject SFX, firewall;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnCollisionEnter (Collision col) {
		GameObject sound = (GameObject)Instantiate(SFX, transform.position, Quaternion.identity);
		sound.GetComponent<SFX3D>().Initialize(2, 1.5f, 0.7f);
		Instantiate(firewall, transform.position, Quaternion.identity);
		GetComponentInChildren<MeshExploder>().Explode();
		Destroy (gameObject);
	}
}
