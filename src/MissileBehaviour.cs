/*
 * Homing missile that, each frame, measures its distance to every object tagged "body", picks the
 * nearest, turns and moves toward it, and spins about its own forward axis. Start sets speed and
 * distances and aligns the missile with the object named "TANK", so that object must exist when
 * the missile spawns. A collision spawns an explosion effect, removes the missile's capsule
 * collider, and removes the effect and the missile one second later.
 */
using UnityEngine;
using System.Collections;

public class MissileBehaviour : MonoBehaviour {
	public float missileDistance;
	public float attackDistance;
	public float missileSpeed;
	public GameObject parent;
	public Transform finalTarget;
	public float minTargetDistance;
	public bool seek;
	public GameObject explosion;
	private 	SpringJoint sj;
	public CapsuleCollider cc;
	public float[] fpsTargetDistance;
	private GameObject [] missileTarget;

	void Awake(){

	}
	void Start(){
		missileSpeed = 20;
		attackDistance = 50;
		missileDistance = 50;
		seek = false;
		parent = GameObject.Find ("TANK");
		transform.rotation = parent.transform.rotation;
	}

	void Update () {
		// Schedules this missile's removal three seconds after the call, so it expires even if it
		// never hits anything.
		Destroy(gameObject, 3.0f);
		fpsTargetDistance = new float[10];
		missileTarget = GameObject.FindGameObjectsWithTag ("body");
		// The array always has at least ten slots and grows to the target count, so every target
		// gets a distance slot.
		if (fpsTargetDistance.Length < missileTarget.Length) {
			fpsTargetDistance = new float[missileTarget.Length];
		}
		transform.Rotate (0,0,30);
		for(int i = 0;i<missileTarget.Length;i++){
			fpsTargetDistance[i] = Vector3.Distance(missileTarget[i].transform.position,transform.position);
		}
		// With no "body" targets the missile still spins but neither turns nor moves.
		if (missileTarget.Length == 0) {
			return;
		}
		minTargetDistance = fpsTargetDistance[0];
		finalTarget = missileTarget[0].transform;
		// Linear search for the nearest target: with distances 12, 5 and 8 it picks index 1 at 5
		// units.
		for(int i = 0;i<missileTarget.Length;i++){
			if(minTargetDistance>fpsTargetDistance[i]){
				minTargetDistance = fpsTargetDistance[i];
				finalTarget = missileTarget[i].transform;
			}
		}
		Quaternion targetRotation = Quaternion.LookRotation(finalTarget.position - transform.position);
		// At 60 frames per second the blend factor is about 0.83, so the missile turns almost
		// fully toward the target each frame.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 50*Time.deltaTime);
		// MoveTowards never overshoots the target: at speed 20 and 60 frames per second it
		// advances about 0.33 units per frame.
		transform.position = Vector3.MoveTowards (transform.position, finalTarget.position, missileSpeed * Time.deltaTime);
	}

	IEnumerator goStraight (){
		yield return new WaitForSeconds(0.01f);
		seek = true;
	}

	void FixedUpdate(){

	}

	void OnCollisionEnter(Collision col){
		explosion = Instantiate (Resources.Load ("BigExplosionEffect")) as GameObject;
		explosion.transform.position = transform.position;
		Destroy (gameObject.GetComponent<CapsuleCollider> ());
		Destroy (explosion, 1);
		Destroy (gameObject, 1.0f);
	}




}
