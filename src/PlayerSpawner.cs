/*
 * Spawns one character prefab at this object's position on Awake, chosen by the static
 * playerSelected; 0, 1 and 3 each map to a prefab, and other values spawn none.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
	public GameObject playerChick;
	public GameObject playerRooster;
	public GameObject playerPenguin;
	public static int playerSelected;
	
	void Awake ()
	{
		if (playerSelected == 0)
		{
			Instantiate (playerChick, transform.position, Quaternion.identity);
		}
		if (playerSelected == 1)
		{
			Instantiate (playerRooster, transform.position, Quaternion.identity);
		}
		if (playerSelected == 3)
		{
			Instantiate (playerPenguin, transform.position, Quaternion.identity);
		}
	}
}
