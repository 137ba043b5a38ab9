using UnityEngine;
using System.Collections;

public class spawnPickups : MonoBehaviour
{
	
	public GameObject pickUp;
public GameObject pickUptag;
private GameObject pU;
	void Start()
	{
		// Loads the "Pickup" prefab from a Resources folder and replaces any Inspector value.
		pickUp = Resources.Load("Pickup")as GameObject;
		// The pickup becomes a child of this object, so it moves with this transform.
		Instantiate(pickUp,transform);
		StartCoroutine(pickUpRespawnDelay());
	}
	

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Started once: waits 30 seconds, adds one more pickup, and repeats.
	/// </summary>
	IEnumerator pickUpRespawnDelay()
	{
		while (true)
		{
			yield return new WaitForSeconds(30);
			Instantiate(pickUp,transform);
		}
	}
}
