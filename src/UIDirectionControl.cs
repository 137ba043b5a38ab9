using UnityEngine;

/// <summary>
/// Keeps this object's world rotation fixed while the parent turns.
/// </summary>
public class UIDirectionControl: MonoBehaviour
{

	public bool m_UseRelativeRotation = true;		// use relative rotation of the parent for the scroller

	private Quaternion m_RelativeRotation;			// the rotation of the object relative to the parent	


	private void Start()
	{
		// Read only once, so later changes to the parent's local rotation are ignored.
		m_RelativeRotation = transform.parent.localRotation;
	}


	private void Update()
	{
		if( m_UseRelativeRotation )
			transform.rotation = m_RelativeRotation;
	}
}
