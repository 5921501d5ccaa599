/*
 * Keeps this object above the player on every late frame by copying the player's X and Z while
 * holding its own height.
 */
using UnityEngine;

public class ChickLight : MonoBehaviour
{
	private Transform thisTransform;
	private Transform player;
	
	void Start ()
	{
		thisTransform = transform;
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent <Transform>();
	}
	
	void LateUpdate ()
	{
		thisTransform.position = new Vector3 (player.position.x, thisTransform.position.y, player.position.z);
	}
}
