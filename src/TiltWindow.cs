/*
 * Tilts this object toward the mouse by up to range degrees. The cursor's offset from screen
 * centre, clamped to -1..1 per axis, is eased in and applied on top of the rotation saved in
 * Start.
 */
using UnityEngine;

public class TiltWindow : MonoBehaviour
{
	// How far the object should rotate. Measured in degrees.
	public Vector2 range = new Vector2(5f, 3f);

	Transform mTrans;
	Quaternion mStart;
	Vector2 mRot = Vector2.zero;


	private void Start ()
	{
		mTrans = transform;
		mStart = mTrans.localRotation;
	}


    private void Update ()
	{
            Vector3 mp = Input.mousePosition;
            
            float halfWidth = Screen.width * 0.5f;
		    float halfHeight = Screen.height * 0.5f;
		    float x = Mathf.Clamp((mp.x - halfWidth) / halfWidth, -1f, 1f);
		    float y = Mathf.Clamp((mp.y - halfHeight) / halfHeight, -1f, 1f);
		    // At 25 fps the step is 0.04 × 5 = 0.2 of the remaining gap.
		    mRot = Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);
		    mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
        
	}
}
