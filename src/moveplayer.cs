/*
 * Each frame, reads "Vertical1" into the world z component and "Horizontal1" into x, scales both
 * by speed and frame time, and pushes the rigidbody with ten times that force.
 */
using UnityEngine;

public class moveplayer : MonoBehaviour {
	public float vertical;
	public float horizontal;
	public Vector3 move;
	public float speed;
	public Rigidbody rb;
	// Use this for initialization
	void Start () {
	
		rb = GetComponent<Rigidbody> ();
		speed = 20.0f;
	}
	
	// Update is called once per frame
	void Update () {

		horizontal = Input.GetAxis ("Vertical1");
		vertical = Input.GetAxis ("Horizontal1");

		move = new Vector3 (vertical * speed * Time.deltaTime, 0, horizontal * speed * 
			Time.deltaTime);
		rb.AddForce(move*10);


	}
}
