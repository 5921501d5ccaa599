/*
 * Spins the object about its vertical axis at speed degrees per second.
 */
using UnityEngine;

public class ActRotatorExample : MonoBehaviour {
	[Range(1.0f, 100.0f)]
	public float speed = 5.0f;
	
	void Update () {
		transform.Rotate(0, speed * Time.deltaTime, 0);
	}
}
