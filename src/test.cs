/*
 * Logs each collision and trigger this object enters, with this object's name and the other
 * object.
 */
using UnityEngine;

public class test : MonoBehaviour {

    void OnCollisionEnter(Collision col)
    {
        Debug.Log(gameObject.name + "has collided" + col.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(gameObject.name + "has triggered by" + other.gameObject.name);
    }
}
