/*
 * Tank driving controller: the keyboard "Vertical1" axis and the virtual joystick's z move the
 * tank along its local forward axis. A and D, and the joystick's x, turn it about the vertical
 * axis. isMoving decides whether the engine sound plays and how loud it is. Colliding with an
 * object tagged "enemyEMP" starts a blackout that shows an overlay and ignores all input until a
 * coroutine clears it five seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class move : MonoBehaviour {

    //Variables
    public VirtualJoystick joy;
	public float speed = 20.0f;
	//Not in use start
	public float rotSpeed = 20.0f;
	//Not in use end
	public Rigidbody rb;
	public float vertical;
	public float horizontal;
	public Transform shellpos;
	public AudioSource engineAudio;
	private bool blackoutHit;
	private bool blackoutTimed;
	public bool isMoving;
	public AudioClip clip;
	private Image blackoutOverlay;

	// Use this for initialization
	void Start () {
		blackoutOverlay = GameObject.Find ("Image (1)").GetComponent<Image> ();
		blackoutOverlay.enabled = false;
		rb = GetComponent<Rigidbody> ();
		speed = 10f;
		blackoutHit = false;
	}
	// Update is called once per frame
	void Update () {
		if (blackoutHit == false) {
			// Keyboard input moves speed units per second: at speed 10 and a 0.02 s frame, that is
			// 0.2 units.
			vertical = Input.GetAxis ("Vertical1") * speed * Time.deltaTime;
			transform.Translate (0, 0, vertical);
				// if joystick is moved forward or back
				if (joy.InputDirection.z != 0) {
					// The factor of 3 here is divided out again in the Translate below, so full
					// forward joystick at speed 10 moves 10 units per second.
					vertical = joy.InputDirection.z * 3.0f 
					* speed * Time.deltaTime;

					isMoving = true;

					// Full sideways joystick turns the tank 60 degrees per second.
					transform.Rotate (0, joy.InputDirection.x * 60f 
						* Time.deltaTime, 
						0);


					transform.Translate (
						0, 0, 
						vertical / 3f);

				
				}
				if (Input.GetKey (KeyCode.A)) {
					transform.Rotate (0, -1.0f * 60 * Time.deltaTime, 0);
				}

				if (Input.GetKey (KeyCode.D)) {
					transform.Rotate (0, 1.0f * 60 * Time.deltaTime, 0);
				}
				if (isMoving == false) {
					if ((Input.GetKeyDown (KeyCode.S) || (Input.GetKeyDown (KeyCode.W)))) {
						isMoving = true;	


					}

				}


				if (isMoving == true) {
					// isMoving clears when W or S is released or whenever the joystick's z is
					// exactly zero.
					if ((Input.GetKeyUp (KeyCode.S) || (Input.GetKeyUp (KeyCode.W))) || joy.InputDirection.z == 0f) {
						isMoving = false;	


					}
				}



				if (isMoving == true) {
					// Volume is 0.15 times the size of the joystick's z: z of -0.6 gives 0.09.
					engineAudio.volume = joy.InputDirection.z * 0.15f;
					if (joy.InputDirection.z < 0f) {
						engineAudio.volume = -joy.InputDirection.z * 0.15f;
					}


					if (engineAudio.isPlaying == false) {
						engineAudio.Play ();
					}
				}

					if (isMoving == false) {
						engineAudio.Stop ();
					}


		} else if (blackoutTimed == false) {
			// One timer a blackout: it clears the blackout five seconds after the hit.
			blackoutTimed = true;
			StartCoroutine (blackoutTime ());

		}
		
	}

	/// <summary>
	/// Ends the blackout by clearing both flags and hiding the overlay, so input is read again on
	/// the next frame.
	/// </summary>
	IEnumerator blackoutTime(){
		yield return new WaitForSeconds (5f);
		blackoutHit = false;
		blackoutTimed = false;
		blackoutOverlay.enabled = false;

	}

	void OnCollisionEnter(Collision other){
		if (other.gameObject.tag == "enemyEMP") {
			// A further hit during a blackout leaves the running timer as it is, so it doesn't
			// extend the blackout.
			blackoutHit = true;
			blackoutOverlay.enabled = true;

		}

	}

}
