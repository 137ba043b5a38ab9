using UnityEngine;

public class plasmaScript : MonoBehaviour {
	private GameObject explosion;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision col){
		// Destruction is deferred to the end of the frame, so the position still places the
		// explosion.
		Destroy (gameObject);
		explosion = Instantiate (Resources.Load ("PlasmaExplosionEffect")) as GameObject;
		explosion.transform.position = transform.position;
	}
}
