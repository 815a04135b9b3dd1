/*
 * When a collider tagged "Truck" enters this trigger, the danger icon gets the given sprite and
 * its animator's "Danger" flag turns on; the flag turns off when it leaves.
 */
using UnityEngine;

public class DangerSensor : MonoBehaviour {

	public GameObject dangerIcon;
	public Sprite sprite;
	private Animator anim;

	// Use this for initialization
	void Start () {
		anim = dangerIcon.GetComponent<Animator> ();
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Truck"){
			dangerIcon.GetComponent<UnityEngine.UI.Image>().sprite=sprite;
			anim.SetBool ("Danger",true);
		}
	}
	void OnTriggerExit(Collider col){
		if (col.gameObject.tag == "Truck"){
			anim.SetBool ("Danger",false);
		}
	}
}
