using UnityEngine;

public class patrol : MonoBehaviour {
	public GameObject[] points;
	private Transform goToward;
	// Use this for initialization
	void Start () {
		// The points are gathered once at start. Objects tagged later are not included.
		points = GameObject.FindGameObjectsWithTag ("patrol");
	}
	
	// Update is called once per frame
	void Update () {

	}
}
