using UnityEngine;

/// <summary>
/// Added to each part of a destroyed enemy: detaches the part so it is not removed with the hull,
/// then removes it a few seconds later.
/// </summary>
public class childDestroy : MonoBehaviour {

	void Start () {
		transform.parent = null;
		Destroy (gameObject, 3.0f);
	}
}
