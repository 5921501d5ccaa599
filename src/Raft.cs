/*
 * Parks the raft when it touches a dock. It unparents from the player, turns to 0 at the home dock
 * or 180 at the island dock, and snaps to that dock's marker. The Endless scene skips the dock
 * lookups.
 */
using UnityEngine;

public class Raft : MonoBehaviour
{
	private Transform raftDockHome;
	private Transform raftDockIsland;
	private Transform thisTransform;

	void Awake ()
    {
		if (Application.loadedLevelName != "Endless")
		{
			raftDockHome = GameObject.FindGameObjectWithTag ("RaftDockHomePosition").transform;
			raftDockIsland = GameObject.FindGameObjectWithTag ("RaftDockIslandPosition").transform;
		}
		
		thisTransform = transform;
	}
	
	void OnTriggerEnter (Collider theObject)
	{
		if (theObject.tag == "RaftDockHome")
		{
			thisTransform.parent = null;
			thisTransform.rotation = Quaternion.Euler (0, 0, 0);
			thisTransform.position = raftDockHome.position;
		}
		if (theObject.tag == "RaftDockIsland")
		{
			thisTransform.parent = null;
			thisTransform.rotation = Quaternion.Euler (0, 180, 0);
			thisTransform.position = raftDockIsland.position;
		}
	}
}
