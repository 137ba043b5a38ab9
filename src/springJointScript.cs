using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches every SpringJoint on this object at start; nothing else uses them.
/// </summary>
public class springJointScript : MonoBehaviour {

    public SpringJoint[] sp;
	// Use this for initialization
	void Start () {
        sp = GetComponents<SpringJoint>();
	}
	
	// Update is called once per frame
	void Update () {

      
	}
}
