using UnityEngine;

/// <summary>
/// Holds the scene's "Canvas", where the floating hit texts are shown.
/// </summary>
public class floatingTextControl : MonoBehaviour {
	private static GameObject canvas;

	public static void Initialize () {
		canvas = GameObject.Find ("Canvas");
	}
}
