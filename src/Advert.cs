using UnityEngine;
using ChartboostSDK;

/// <summary>
/// Interstitial ads in the menu. newMenu sets readyToInit when ads are not removed; the ad
/// network is then started and an ad cached.
/// </summary>
public class Advert : MonoBehaviour
{
	public bool readyToInit;
	private bool inited;

	public bool adReady
	{
		get { return readyToInit && Chartboost.hasInterstitial("Default"); }
	}

	void Update()
	{
		if(readyToInit && !inited)
		{
			inited = true;
			Chartboost.Create();
			Chartboost.cacheInterstitial("Default");
		}
	}

	public void showAd()
	{
		Chartboost.showInterstitial("Default");
	}

	/// <summary>
	/// Closes a visible ad; true means Back was used for it.
	/// </summary>
	public bool onBackPressed()
	{
		return Chartboost.onBackPressed();
	}
}
