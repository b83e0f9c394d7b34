/*
 * Turns its object by rotateSpeed degrees about each axis every frame.
 */
using UnityEngine;

public class MenuTarget : MonoBehaviour {
	public Vector3 rotateSpeed;

	void Update () {
		transform.Rotate (rotateSpeed);
	}
}
