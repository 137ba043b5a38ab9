using UnityEngine;
using UnityEngine.Advertisements;

public class showAd : MonoBehaviour
{

	/// <summary>
	/// Public so a UI button event can call it. It has no body yet.
	/// </summary>
	public void ShowAd()
	{
		
	}

}
