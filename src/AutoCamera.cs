/*
 * Orbits cameraCenter each frame, bouncing its pitch between two limits and turning it about the
 * world vertical axis, while keypad plus and minus zoom the outer camera between 20 and 90 degrees
 * field of view.
 */
using UnityEngine;

public class AutoCamera : MonoBehaviour {

	private float zoom, moveX, moveY, wheel;
	public float rotateSpeed, upDownSpeed;
	public int upDown, clockwise, upperLimit, lowerLimit;
	public GameObject outerCamera;
	public Transform cameraCenter;

	// Use this for initialization
	void Start () {
		upDown = 1;
		clockwise = 2;
		upDownSpeed = 0;
		rotateSpeed = 10;
	}
	
	// Update is called once per frame
	void Update () {
		// upDown flips when the next step would pass a limit, so the pitch bounces; the
		// upDownSpeed of 0 set in Start keeps the pitch still.
		moveY = Time.deltaTime * upDownSpeed * upDown;
		if (cameraCenter.rotation.eulerAngles.x + moveY > upperLimit) upDown = -1;
		else if (cameraCenter.rotation.eulerAngles.x + moveY < lowerLimit) upDown = 1;
		cameraCenter.Rotate (moveY, 0f, 0f);
		cameraCenter.Rotate (0, Time.deltaTime * rotateSpeed * clockwise, 0, Space.World);
		var rotationVector = cameraCenter.rotation.eulerAngles;
		cameraCenter.rotation = Quaternion.Euler(rotationVector.x, rotationVector.y, 0);

		zoom = outerCamera.GetComponent<Camera> ().fieldOfView;
		if (Input.GetKey (KeyCode.KeypadPlus)) {
			// The check uses the value read before stepping, so 20 can dip to 19.5 for one frame
			// before being set back.
			if (zoom < 20) {
				outerCamera.GetComponent<Camera> ().fieldOfView = 20;
			} else {
				outerCamera.GetComponent<Camera> ().fieldOfView -= 0.5f;
			}
		} 
		if (Input.GetKey (KeyCode.KeypadMinus)) {
			if (zoom > 90) {
				outerCamera.GetComponent<Camera> ().fieldOfView = 90;
			} else {
				outerCamera.GetComponent<Camera> ().fieldOfView += 0.5f;
			}
		}
	}
}
