using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen joystick: a drag sets InputDirection from the pointer's offset from the centre, x right
/// and z forward, at most 1 long; releasing the pointer centres it.
/// </summary>
public class VirtualJoystick : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {

	public float radius = 50.0f;
	public Vector3 InputDirection;

	public void OnDrag (PointerEventData ped) {
		InputDirection = new Vector3 ((ped.position.x - transform.position.x) / radius, 0, (ped.position.y - transform.position.y) / radius);
		if (InputDirection.magnitude > 1.0f) {
			InputDirection = InputDirection.normalized;
		}
	}

	public void OnPointerDown (PointerEventData ped) {
		OnDrag (ped);
	}

	public void OnPointerUp (PointerEventData ped) {
		InputDirection = Vector3.zero;
	}
}
