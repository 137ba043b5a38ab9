using UnityEngine;

/// <summary>
/// Sniper drone: keeps the shared target on the nearest object tagged "body", where shoot aims the
/// sniper rounds.
/// </summary>
public class droneBehaviour : MonoBehaviour {
	public static Transform target;

	// Aims once on arrival as well, since shoot fires its first round in the frame that spawns the
	// drone.
	void Awake () {
		Update ();
	}

	void Update () {
		float minTargetDistance = float.MaxValue;
		foreach (GameObject body in GameObject.FindGameObjectsWithTag ("body")) {
			float distance = Vector3.Distance (body.transform.position, transform.position);
			if (distance < minTargetDistance) {
				minTargetDistance = distance;
				target = body.transform;
			}
		}
	}
}
