/*
 * Places a chase camera behind the shared static target after each frame's movement. It turns
 * toward the target's ground heading plus steering input, and damps its yaw and height so that it
 * lags, then settles. It does nothing while no target is set or while gameplay is paused or
 * stopped.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public static Transform target;
	public float targetHeight = 1.5f;
	public float distance = 10.0f;
	public float height = 3.0f;
	public float heightDamping = 4.0f;
	public float rotationDamping = 2.0f;
	public float turnFromInput=45.0f;
	private Vector3 camTrans;
	
	void Start ()
	{
		
	}
	
	void LateUpdate ()
	{
		if (!target || gameplay.isPaused || gameplay.isGameStopped)
			return;
 
		// A target that does not move across the ground has no heading of its own, so its facing is used.
		Vector3 heading = target.GetComponent<Rigidbody>().velocity;
		heading.y = 0;
		float wantedRotationAngle = Quaternion.LookRotation(heading == Vector3.zero ? target.forward : heading).eulerAngles.y;
		// A full steering input of 1 adds turnFromInput degrees (45 by default) to the wanted yaw,
		// swinging the view to that side.
		wantedRotationAngle+=Input.GetAxis("Horizontal") * turnFromInput;
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		// A damping of 2 at 60 frames per second closes about a thirtieth of the remaining gap
		// each frame.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		// Quaternion.EulerAngles takes radians, hence the conversion.
		Quaternion currentRotation = Quaternion.EulerAngles (0, currentRotationAngle * Mathf.Deg2Rad, 0);
		Vector3 lookAt = target.position;
		lookAt.y += targetHeight;
		
		// The camera is first put distance units behind a point targetHeight above the target.
		// Only its height is then swapped for the damped value, before it looks at that point.
		transform.position = lookAt;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		camTrans = transform.position;
		transform.position = new Vector3(camTrans.x, currentHeight, camTrans.z);
		transform.LookAt (lookAt);
	}
}
