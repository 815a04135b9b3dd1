using UnityEngine;
using UnityEngine.UI;

public class GUIControl : MonoBehaviour {
	public Text[] turretText;
	public GameObject[] turretMarker;
	public Crosshair crosshair;
	GM gm;

	public void GUIInitialize () {
		gm = GameObject.Find ("GM").GetComponent<GM> ();
		for (int i = 0; i < 3; i++) {
			TurretStat (i);
			if (gm.ownedWeapon [gm.installedWeapon[i]] == 5)
				crosshair.FlameOn (i);
		}
		TurretChange (crosshair.selected);
	}

	public void TurretStat (int i) {
		turretText[i].text = gm.ammo [gm.installedWeapon[i]].ToString ();
	}

	public void TurretChange (int i) {
		for (int j = 0; j < 3; j++)
			turretMarker[j].SetActive (j == i);
	}
}
