// Stand-in for the ad service, not the service: no ad is fetched or shown, Show only logs that one
// would be.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Show() => Debug.Log("Advertisement: an ad is shown");
	}
}
