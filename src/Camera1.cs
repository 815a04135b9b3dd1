/*
 * Keeps an overhead camera 50 units above CameraPos, looking straight down, with its yaw matching
 * the truck's.
 */
using UnityEngine;
using EasyRoads3Dv3;

public class Camera1 : MonoBehaviour {
	Transform _transform, truck, camPos;
	Camera camera1;
	float fov;

	// Use this for initialization
	void Start () {
		_transform = transform;
		truck = GameObject.Find("Truck").transform;
		camPos = GameObject.Find ("CameraPos").transform;
		camera1 = GetComponent<Camera> ();
	}
	
	// Update is called once per frame
	void Update () {
		_transform.position = new Vector3(camPos.position.x, camPos.position.y + 50, camPos.position.z);
		_transform.rotation = Quaternion.Euler (90f, truck.rotation.eulerAngles.y, 0f);
		// The field of view widens with truck speed, so a speed of 60 gives 45 + 15 = 60 degrees.
		camera1.fieldOfView = 45f + (truck.gameObject.GetComponent<Truck>().speed/4f);
	}
}
