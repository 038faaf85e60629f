/*
 * Every physics step, pins the rigidbody to z = 0 with zero z rotation, keeping it planar.
 */
using UnityEngine;
using System;

[Serializable]
public class zlock : MonoBehaviour {
	
	void FixedUpdate () {
		
		rigidbody.position = new Vector3(rigidbody.position.x, rigidbody.position.y, 0);
		
		Vector3 angles = rigidbody.rotation.eulerAngles;
		rigidbody.rotation = Quaternion.Euler(angles.x, angles.y, 0);
		
	}
}
