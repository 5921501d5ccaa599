/*
 * Wanders an animated chick one grid unit at a time in a random compass direction, and plays
 * chirps at random intervals. RandomMove picks a direction and calls MoveChick, which shifts the
 * integer target, sets the facing, clears canMove and starts ChickJump; Update then glides and
 * turns toward that target. While canMove is false, LateUpdate raycasts two units each way and
 * marks any way that hits a Barrier-tagged object as blocked. ChickJump waits, sets canMove back
 * to true and calls RandomMove again, closing the loop. The direction flags and canMove are
 * static, so every BabyChick instance reads and writes the same values.
 */
using UnityEngine;
using System.Collections;

public class BabyChick : MonoBehaviour {

	/// <summary>
	/// Units per second toward the target, so a one-unit step takes 0.1 s at this speed.
	/// </summary>
	private float moveSpeed = 10.0f;
	private float rotateSpeed = 20.0f;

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
	
	private bool goToPosition;
	public static bool canMove;
	public static bool canMoveForward;
	public static bool canMoveBack;
	public static bool canMoveLeft;
	public static bool canMoveRight;
	private bool onSea;
	
	private Quaternion lookRotation;
	private Vector3 direction;
	
	private Animator anim;
	private int positionX;
	private int positionY;
	private int positionZ;
	private Vector2 touchDeltaPosition1;
	private Vector2 touchDeltaPosition2;
	
	private int randMove;
	
	private Transform thisTransform;

	public AudioSource chickChirp;
	public AudioClip[] chirps;
	
	private float randTime;

	void Start () {
		thisTransform = this.transform;
		anim = GetComponent<Animator>();
		
		randTime = Random.Range(4, 8);
		Invoke("Chirp", randTime);
		
		// Computed once from the spawn rotation, so later turns do not change the probe
		// directions.
		fwd = thisTransform.TransformDirection(Vector3.forward);
		back = thisTransform.TransformDirection(-Vector3.forward);
		left = thisTransform.TransformDirection(Vector3.left);
		right = thisTransform.TransformDirection(Vector3.right);
		
		goToPosition = false;
		canMove = true;
		canMoveForward = true;
		canMoveBack = true;
		canMoveLeft = true;
		canMoveRight = true;
		
		// The cast truncates toward zero, so x 2.7 gives 2 and -2.7 gives -2; the first target
		// builds on that whole-number spot, with height fixed at 0.
		positionX = (int)thisTransform.position.x;
		positionY = 0;
		positionZ = (int)thisTransform.position.z;
		
		RandomMove();
	}
	
	void Chirp ()
	{
		// Integer Random.Range excludes the maximum, so every clip can be picked; an empty array
		// still yields index 0, and the lookup throws.
		chickChirp.clip = chirps[Random.Range(0, chirps.GetLength(0))];
		chickChirp.pitch = Random.Range(0.8f, 1.2f);
		chickChirp.Play();
		// Integer range, so the next chirp comes 4 to 9 seconds later; the method keeps
		// rescheduling itself.
		randTime = Random.Range(4, 10);
		Invoke("Chirp", randTime);
	}
	
	void RandomMove ()
	{
		if(canMove == true)
		{
			// Picks 0 to 3. If that direction is blocked, canMove stays true and the pick is made
			// again on the next frame.
			randMove = Random.Range(0, 4);
			
			switch (randMove)
			{
				case 0:
				{
					if(canMoveForward == true)
					{
						MoveChick("Forward");
					}
					break;
				}

				case 1:
				{
					if(canMoveBack == true)
					{
						MoveChick("Back");
					}
					break;
				}

				case 2:
				{
					if(canMoveLeft == true)
					{
						MoveChick("Left");
					}
					break;
				}

				case 3:
				{
					if(canMoveRight == true)
					{
						MoveChick("Right");
					}
					break;
				}
			}
			
			if(canMove == true)
			{
				Invoke("RandomMove", 0);
			}
		}
	}
	
	void Update ()
	{
		if(goToPosition == true)
		{
			// MoveTowards stops exactly on the target without overshooting, and goToPosition stays
			// true after arrival until ChickJump clears it.
			thisTransform.position = Vector3.MoveTowards(thisTransform.position, new Vector3(positionX, positionY, positionZ), moveSpeed * Time.deltaTime);
			// Used as a per-frame fraction, e.g. 20 × 0.016 s ≈ 0.32 of the remaining turn each
			// frame, which eases the chick into its new facing.
			thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, lookRotation, rotateSpeed * Time.deltaTime);
		}
	}
	
	void LateUpdate ()
	{
		// Probes only while a move is in progress. A hit on a non-Barrier frees that way, as a
		// miss does.
		if(canMove == false)
		{
			if(Physics.Raycast (thisTransform.position, fwd, out hitForward, 2.0f))
			{
				if(hitForward.transform.tag == "Barrier")
				{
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
			
			if(Physics.Raycast (thisTransform.position, back, out hitBack, 2.0f))
			{
				if(hitBack.transform.tag == "Barrier")
				{
					canMoveBack = false;
				}
				else
				{
					canMoveBack = true;
				}
			}
			
			else
			{
				canMoveBack = true;
			}
			
			if(Physics.Raycast (thisTransform.position, left, out hitLeft, 2.0f))
			{
				if(hitLeft.transform.tag == "Barrier")
				{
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
			
			if(Physics.Raycast (thisTransform.position, right, out hitRight, 2.0f))
			{
				if(hitRight.transform.tag == "Barrier")
				{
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
	
	IEnumerator ChickJump ()
	{
		anim.Play("BabyChick_Jump");
		// Integer Random.Range, so the pause lasts 5 to 19 seconds; the glide and the probes run
		// during it.
		yield return new WaitForSeconds(Random.Range(5, 20));
		goToPosition = false;
		canMove = true;
		RandomMove();
	} 
	
	public void MoveChick (string state)
	{
		if(canMove == true)
		{
			switch (state)
			{
				case "Forward":
				{
					if(canMoveForward == true)
					{
						positionZ += 1;
						// Yaw 0 faces +Z; Back, Left and Right use 180, -90 and 90 to face along
						// their axes.
						lookRotation = Quaternion.Euler(0, 0, 0);
					}
					break;
				}
				
				case "Back":
				{
					if(canMoveBack == true)
					{
						positionZ -= 1;
						lookRotation = Quaternion.Euler(0, 180, 0);
					}
					break;
				}
				
				case "Left":
				{
					if(canMoveLeft == true)
					{
						positionX -= 1;
						lookRotation = Quaternion.Euler(0, -90, 0);
					}
					break;
				}
				
				case "Right":
				{
					if(canMoveRight == true)
					{
						positionX += 1;
						lookRotation = Quaternion.Euler(0, 90, 0);
					}
					break;
				}
			}
			
			// These run even when the chosen way was blocked: the target stays put, yet the jump
			// and the pause still happen.
			goToPosition = true;
			canMove = false;
			
			StartCoroutine("ChickJump");
		}
	}
}
