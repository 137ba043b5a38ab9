using UnityEngine;
using UnityEngine.Advertisements;

public class showAd : MonoBehaviour
{

	/// <summary>
	/// Public so a UI button event can call it.
	/// </summary>
	public void ShowAd()
	{
		Advertisement.Show();
	}

}
