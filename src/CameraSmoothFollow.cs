/*
 * Keeps the camera distance units behind the target's facing and height units above it, easing its
 * yaw and height toward the target each frame, then aims it at the target. It runs in LateUpdate
 * so it reads the target's position after that frame's movement.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour {
	
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		if(!target)
			return;
		
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// The factor is damping times frame time, e.g. 3 × 0.02 = 0.06, so the camera turns 6% of
		// the remaining angle each frame; LerpAngle takes the shorter way across 0/360.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle,wantedRotationAngle,rotationDamping * Time.deltaTime);
		
		currentHeight=Mathf.Lerp(currentHeight,wantedHeight,heightDamping * Time.deltaTime);
		
		Quaternion currentRotation=Quaternion.Euler(0,currentRotationAngle,0);
		
		transform.position=target.position;
		// Only yaw goes into the rotation, so this offset is horizontal: distance units behind the
		// target along the smoothed facing.
		transform.position-=currentRotation * Vector3.forward * distance;
		
		transform.position=new Vector3(transform.position.x,currentHeight,transform.position.z);
		
		
		transform.LookAt(target);
	}
}
