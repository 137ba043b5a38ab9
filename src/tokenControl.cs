/*
 * A pickup that spins one degree about Y every frame and removes itself when something tagged
 * "TANK" collides with it. Start sets code to 1 and stores the object's name. printPickUp maps
 * that name to a log line and a code from 1 to 4; unknown names leave code as it was.
 */
using UnityEngine;
using System.Collections;

public class tokenControl : MonoBehaviour {
    public string weaponName;
    public int code;
	// Use this for initialization
	void Start () {
        code = 1;
        weaponName = gameObject.name;
	}
	
	// Update is called once per frame
	void Update () {
        // One degree per frame, so the spin speed follows the frame rate.
        transform.Rotate(0, 1, 0);

	}
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "TANK")
        {
            Destroy(this.gameObject);
        }
    }

    public IEnumerator collapseTransition()
    {
        yield return new WaitForSeconds(0.1f);

       
    }
    public void printPickUp()
    {
        switch (weaponName)
        {
            case "token_art(Clone)":
                Debug.Log("You got Artillary");
                code = 1;
            break;

            case "token_emp(Clone)":
                Debug.Log("You got EMP");
                code = 2;
            break;

            case "token_seeker(Clone)":
                Debug.Log("You got Seeker");
                code = 3;
            break;

            case "token_sniper(Clone)":
                Debug.Log("You got Sniper");
                code = 4;
            break;
            default:
            break;
        }

    }
}
