/*
 * A script component that declares no fields and no methods.
 */
using UnityEngine;

public class healthscript : MonoBehaviour {

}
