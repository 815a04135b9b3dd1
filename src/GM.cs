using UnityEngine;

public class GM : MonoBehaviour {
	public enum Gamestate { Playing, WeaponSelect, Checkpoint, Stopped, GameOver }
	public Gamestate state;
	public int HPTruck, HPTrailer;
	public int[] HPTurret, ammo, installedWeapon, ownedWeapon;
	public bool[] turretDestroyed;
}
