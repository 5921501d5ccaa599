/*
 * Moves the player one grid cell per hop, driven by swipes or the WASD keys. Each accepted move
 * sets a target cell and rotation, blocks further input and starts ChickJump, which re-enables
 * input after a quarter second. Meanwhile Update slides and turns the player toward the target.
 * While input is blocked, LateUpdate raycasts one unit in four directions to set the static
 * per-direction flags that MoveChick checks. Boarding a raft parents it to the player and widens
 * the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerMovement : MonoBehaviour
{	
	private Vector3 fwd;
	private Ray rayForward;
	private RaycastHit hitForward;
	private Vector3 back;
	private Ray rayBack;
	private RaycastHit hitBack;
	private Vector3 left;
	private Ray rayLeft;
	private RaycastHit hitLeft;
	private Vector3 right;
	private Ray rayRight;
	private RaycastHit hitRight;
	private float moveSpeed = 10;
	private float rotateSpeed = 20;
	private float jumpAmount;
	private bool goToPosition;
	/// <summary>
	/// Static so other scripts can read or reset the movement gates; Awake resets them on every
	/// load.
	/// </summary>
	public static bool canMove;
	public static bool canMoveForward;
	public static bool canMoveBack;
	public static bool canMoveLeft;
	public static bool canMoveRight;
	private bool onSea;
	private Quaternion lookRotation;
	private Vector3 direction;
	private Animator anim;
	/// <summary>
	/// Target position in world units: X and Z start at 0 and change by one per move, and Y is the
	/// hop height.
	/// </summary>
	private int positionX;
	private float positionY;
	private int positionZ;
	private Vector2 touchDeltaPosition1;
	private Vector2 touchDeltaPosition2;
	public static bool hasTouched;
	private RectTransform touchPoint;
	private UnityEngine.UI.Image touchPointImage;
	private RectTransform touchPointEnd;
	private UnityEngine.UI.Image touchPointEndImage;
	/// <summary>
	/// One fade alpha is shared by both touch markers; it eases toward 0.5 while a touch is held
	/// and toward 0 after release.
	/// </summary>
	private float alpha;
	private Transform thisTransform;
	public AudioSource chickChirp;
	public AudioClip[] chirps;
	public AudioSource jump;
	private GameObject raft;

	void Awake ()
	{
		thisTransform = transform;
		try {raft = GameObject.FindGameObjectWithTag ("Raft");}	catch{}
		anim = GetComponent <Animator>();
		touchPoint = GameObject.Find ("TouchPoint").GetComponent <RectTransform>();
		touchPointEnd = GameObject.Find ("TouchPointEnd").GetComponent <RectTransform>();
		touchPointImage = touchPoint.GetComponent <UnityEngine.UI.Image>();
		touchPointEndImage = touchPointEnd.GetComponent <UnityEngine.UI.Image>();
		
		positionX = 0;
		positionY = 0;
		positionZ = 0;
		
		goToPosition = false;
		
		canMove = true;
		canMoveForward = true;
		canMoveBack = true;
		canMoveLeft = true;
		canMoveRight = true;
		
		onSea = false;
		
		hasTouched = false;
	}
	
	void Start ()
	{
		// Directions are captured once at start, so the raycasts in LateUpdate keep the spawn
		// orientation even after the player turns.
		fwd = transform.TransformDirection (Vector3.forward);
		back = transform.TransformDirection (-Vector3.forward);
		left = transform.TransformDirection (Vector3.left);
		right = transform.TransformDirection (Vector3.right);
		
		touchPoint.anchoredPosition = new Vector2(-1000, 0);
		touchPointEnd.anchoredPosition = new Vector2(-1000, 0);
		
		alpha = 0;
	}
	
	void Update ()
	{
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch (0).phase == TouchPhase.Began)
			{
				touchDeltaPosition1 = Input.GetTouch (0).position;
				touchPoint.position = new Vector3 (touchDeltaPosition1.x, touchDeltaPosition1.y, 0);

				hasTouched = true;
			}
		}

		// Swipes fire while the finger is still down, so a long drag can trigger a move as soon as
		// input is free again.
		if ((Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Stationary) || (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Moved))
		{
			touchDeltaPosition2 = Input.GetTouch (0).position;

			if (canMove)
			{
				// Each test needs a gap of more than 50 pixels on the Y axis. For example, a start
				// of (100, 300) and a current point of (120, 200) give 100 < 170 and 300 > 250, so
				// the move is Right. Back passes as well, but the first MoveChick call sets
				// canMove false, so the later calls do nothing.
				if (touchDeltaPosition1.x < touchDeltaPosition2.x + 50 && touchDeltaPosition1.y > touchDeltaPosition2.y + 50)
				{
					MoveChick ("Right");
				}
				if (touchDeltaPosition1.x > touchDeltaPosition2.x - 50 && touchDeltaPosition1.y < touchDeltaPosition2.y - 50)
				{
					MoveChick ("Left");
				}
				if (touchDeltaPosition1.x < touchDeltaPosition2.x + 50 && touchDeltaPosition1.y < touchDeltaPosition2.y - 50)
				{
					MoveChick ("Forward");
				}
				if (touchDeltaPosition1.x > touchDeltaPosition2.x - 50 && touchDeltaPosition1.y > touchDeltaPosition2.y + 50)
				{
					MoveChick ("Back");
				}
			}

			touchPointEnd.position = new Vector3 (touchDeltaPosition2.x, touchDeltaPosition2.y, 0);
		}
		
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch (0).phase == TouchPhase.Ended)
			{
				touchDeltaPosition2 = Input.GetTouch (0).position;

				if (canMove)
				{
					if (touchDeltaPosition1.x < touchDeltaPosition2.x + 50 && touchDeltaPosition1.y > touchDeltaPosition2.y + 50)
					{
						MoveChick ("Right");
					}
					if (touchDeltaPosition1.x > touchDeltaPosition2.x - 50 && touchDeltaPosition1.y < touchDeltaPosition2.y - 50)
					{
						MoveChick ("Left");
					}
					if (touchDeltaPosition1.x < touchDeltaPosition2.x + 50 && touchDeltaPosition1.y < touchDeltaPosition2.y - 50)
					{
						MoveChick ("Forward");
					}
					if (touchDeltaPosition1.x > touchDeltaPosition2.x - 50 && touchDeltaPosition1.y > touchDeltaPosition2.y + 50)
					{
						MoveChick ("Back");
					}
				}
				hasTouched = false;
			}
		}
		
		if (hasTouched)
		{
			touchPointImage.color = new Color (1, 1, 1, alpha);
			touchPointEndImage.color = new Color (1, 1, 1, alpha);
			
			alpha = Mathf.Lerp (alpha, 0.5f, 5 * Time.deltaTime);
		}
		if (!hasTouched)
		{
			touchPointImage.color = new Color (1, 1, 1, alpha);
			touchPointEndImage.color = new Color (1, 1, 1, alpha);
			
			alpha = Mathf.Lerp (alpha, 0, 5 * Time.deltaTime);
		}

		if (canMove)
		{
			if (Input.GetKey (KeyCode.W))
			{
				MoveChick ("Forward");
			}
			if (Input.GetKey (KeyCode.S))
			{
				MoveChick ("Back");
			}
			if (Input.GetKey (KeyCode.A))
			{
				MoveChick ("Left");
			}
			if (Input.GetKey (KeyCode.D))
			{
				MoveChick ("Right");			
			}
		}

		if (goToPosition)
		{
			// At moveSpeed 10 units per second, MoveTowards covers one cell in a tenth of a
			// second, well inside the 0.25 second jump window.
			thisTransform.position = Vector3.MoveTowards (thisTransform.position, new Vector3 (positionX, positionY, positionZ), moveSpeed * Time.deltaTime);
			thisTransform.rotation = Quaternion.Slerp (thisTransform.rotation, lookRotation, rotateSpeed * Time.deltaTime);
		}

		if (onSea)
		{
			// The return makes this loop take one easing step per frame, moving the orthographic
			// size toward 8 on the raft and toward 6 on land.
			while (Camera.main.orthographicSize != 8)
			{
				Camera.main.orthographicSize = Mathf.Lerp (Camera.main.orthographicSize, 8, (moveSpeed / 2) * Time.deltaTime);
				return;
			}
		}
		else if (!onSea)
		{
			while (Camera.main.orthographicSize != 6)
			{
				Camera.main.orthographicSize = Mathf.Lerp (Camera.main.orthographicSize, 6, (moveSpeed / 2) * Time.deltaTime);
				return;
			}
		}
	}

	void LateUpdate ()
	{
		// Probes only while a hop is in progress, so the flags are updated before input is
		// accepted again.
		if (!canMove)
		{
			if (Physics.Raycast (thisTransform.position, fwd, out hitForward, 1))
			{
				if (hitForward.transform.tag == "Barrier")
				{
					Debug.DrawLine (thisTransform.position, hitForward.point, Color.red);
					
					canMoveForward = false;
				}
				else
				{
					canMoveForward = true;
				}
			}
			else
			{
				canMoveForward = true;
			}
			
			// In the Endless scene this method only ever sets canMoveBack to false, never back to
			// true.
			if (Physics.Raycast (thisTransform.position, back, out hitBack, 1))
			{
				if (hitBack.transform.tag == "Barrier")
				{
					Debug.DrawLine (thisTransform.position, hitBack.point, Color.red);
					
					canMoveBack = false;
				}
				else if (Application.loadedLevelName != "Endless")
				{
					canMoveBack = true;
				}
			}
			else if (Application.loadedLevelName != "Endless")
			{
				canMoveBack = true;
			}
			
			if (Physics.Raycast (thisTransform.position, left, out hitLeft, 1))
			{
				if (hitLeft.transform.tag == "Barrier")
				{
					Debug.DrawLine (thisTransform.position, hitLeft.point, Color.red);
					
					canMoveLeft = false;
				}
				else
				{
					canMoveLeft = true;
				}
			}
			else
			{
				canMoveLeft = true;
			}
			
			if (Physics.Raycast (thisTransform.position, right, out hitRight, 1))
			{
				if (hitRight.transform.tag == "Barrier")
				{
					Debug.DrawLine (thisTransform.position, hitRight.point, Color.red);
					
					canMoveRight = false;
				}
				else
				{
					canMoveRight = true;
				}
			}
			else
			{
				canMoveRight = true;
			}
		}
	}

	void OnTriggerEnter (Collider theObject)
	{
		if (theObject.tag == "Raft")
		{
			// Snaps the player onto the raft and parents the raft to the player, so the raft moves
			// with each hop.
			thisTransform.rotation = raft.transform.rotation;
			thisTransform.position = raft.transform.position;
			
			raft.transform.parent = transform;
			onSea = true;
		}
	}
	
	void OnTriggerExit (Collider theObject)
	{
		if (theObject.tag == "Raft")
		{
			// Leaving the raft restores the land camera offset and lets Update ease the zoom back
			// to 6.
			GameCamera.zPosition = -6;
			onSea = false;
		}
	}

	IEnumerator ChickJump ()
	{
		// One chance in eight plays a random chirp; integer Random.Range excludes the upper bound,
		// so rand is 0 to 7 and every chirp index is valid.
		int rand = Random.Range (0,8);
		
		if (rand == 0)
		{
			chickChirp.clip = chirps[Random.Range (0, chirps.GetLength(0))];
			chickChirp.pitch = Random.Range (0.8f, 1);
			chickChirp.Play ();
		}

        jump.pitch = Random.Range(0.8f, 1.2f);
        jump.Play();
        
		anim.Play ("Player_Chick_Jump");
		
		yield return new WaitForSeconds (0.25f);
		
		goToPosition = false;
		canMove = true;
	}

	void ChickHop ()
	{
		// Called 0.02 seconds after a move to drop the target height back to 0, so the player
		// rises briefly and then lands on the cell.
		positionY = 0;
	}
	
	public void MoveChick (string state)
	{
		// A blocked direction still runs the common tail below, so the player hops in place and
		// input stays locked for the usual quarter second.
		if (canMove)
		{
			switch (state)
			{
				case "Forward":
				{
					if (canMoveForward)
					{
						positionZ = positionZ + 1;
						lookRotation = Quaternion.Euler (0, 0, 0);
						// On the raft, forward and back move the camera offset (-6 or -8). Left
						// and right keep the facing that matches it: 0 when the offset is -6,
						// otherwise 180.
						try
						{
							if (raft && raft.transform.parent == transform)
							{
								GameCamera.zPosition = -6;
							}
						}
						catch{}
					}
					break;
				}
				case "Back":
				{
					if (canMoveBack)
					{
						positionZ = positionZ - 1;
						lookRotation = Quaternion.Euler (0, 180, 0);
						try
						{
							if (raft && raft.transform.parent == transform)
							{
								GameCamera.zPosition = -8;
								lookRotation = Quaternion.Euler (0, 180, 0);
							}
						}
						catch{}
					}
					break;
				}
				case "Left":
				{
					if (canMoveLeft)
					{
						positionX = positionX - 1;
						lookRotation = Quaternion.Euler (0, -90, 0);
						
						try
						{
							if (raft && raft.transform.parent == transform)
							{
								if (GameCamera.zPosition == -6)
								{
									lookRotation = Quaternion.Euler (0, 0, 0);
								}
								else
								{
									
									lookRotation = Quaternion.Euler (0, 180, 0);
								}
							}
						}
						catch{}
					}
					break;
				}
				case "Right":
				{
					if (canMoveRight)
					{
						positionX = positionX + 1;
						lookRotation = Quaternion.Euler (0, 90, 0);
						try
						{
							if (raft && raft.transform.parent == transform)
							{
								if (GameCamera.zPosition == -6)
								{
									lookRotation = Quaternion.Euler (0, 0, 0);
								}
								else
								{
									
									lookRotation = Quaternion.Euler (0, 180, 0);
								}
							}
						}
						catch{}
					}
					break;
				}
			}
			
			goToPosition = true;
			canMove = false;
			// Falls back to a hop height of 0.8 when the raft lookup throws, for instance when no
			// raft was found.
			try
			{
				if (!raft.transform.parent == transform)
				{
					positionY = 0.8f;
				}
				else
				{
					positionY = 0;
				}
			}
			catch
			{
				positionY = 0.8f;
			}

			StartCoroutine ("ChickJump");
			Invoke ("ChickHop", 0.02f);
		}
	}
}
