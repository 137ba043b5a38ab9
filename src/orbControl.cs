using UnityEngine;

public class orbControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns by a fixed amount per frame, so the spin speed follows the frame rate.
		transform.Rotate (0.5f, 0.5f, 0.5f);

	}
}
