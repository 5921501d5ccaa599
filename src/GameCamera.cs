/*
 * Each late frame the camera takes the Player-tagged object's x, and its z plus zPosition, while
 * keeping its own height; Start resets zPosition to -6.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public static float zPosition;
	private Transform thisTransform;
	private Transform player;

	void Start ()
	{
		zPosition = -6;
		thisTransform = transform;
		player = GameObject.FindGameObjectWithTag ("Player").transform;
	}

	void LateUpdate ()
	{
		thisTransform.position = new Vector3 (player.position.x, thisTransform.position.y, player.position.z + zPosition);
	}
}
