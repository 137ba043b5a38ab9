using UnityEngine;
using UnityEngine.UI;

public class textScript : MonoBehaviour
{
	public Text txt;
	
	void Start()
	{

		// Replaces the Inspector value with the Text on this same object.
		txt = GetComponent<Text>();
	}

	// Update is called once per frame
	void Update()
	{
	
	}
}
