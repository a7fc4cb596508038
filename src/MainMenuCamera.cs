using UnityEngine;

public class MainMenuCamera : MonoBehaviour {
	
	public float deg;
	
	Vector3 accel = new Vector3();
	Vector3 axes = new Vector3();

	// Update is called once per frame
	void Update () {
		// The camera rotates by deg every frame about the change in tilt since the last frame, so
		// its speed follows the frame rate.
		axes = Input.acceleration - accel;
		transform.RotateAround(Vector3.zero, axes, deg);
		accel = Input.acceleration;
	}
}
