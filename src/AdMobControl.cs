using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class AdMobControl : MonoBehaviour {

	public GameControl gameControl;


	private BannerView bannerView;
	private InterstitialAd interstitial;

	// Use this for initialization
	void Start () {

		// ShowBanner and HideBanner rely on these being created here first.
		this.bannerView = new BannerView("ca-app-pub-0000000000000000/BANNER_AD_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom); 
		this.interstitial = new InterstitialAd("ca-app-pub-0000000000000000/INTERSTITIAL_AD_UNIT_ID");


		RequestBanner();
		RequestInterstitial();

	}

	void OnDestroy () {
		bannerView.Destroy ();
		interstitial.Destroy ();
	}

	private void RequestBanner()
	{

		// construct an ad request with test ads enabled.
		AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();

		// Load the ad with our request.
		bannerView.LoadAd(request);

	}

	public void ShowBanner()
	{
		bannerView.Show ();
	}


	public void HideBanner()
	{
		bannerView.Hide ();
	}

	private void RequestInterstitial()
	{

		// construct an ad request with test ads enabled.
		AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();

		// Load the ad with our request.
		interstitial.LoadAd(request);

	}

	public void ShowIntersticial()
	{

		StartCoroutine (WaitForIntersticial ());


	}


	/// <summary>
	/// Waits 0.6 seconds, shows the interstitial only if loaded, then always requests another and
	/// opens the end panel, so a missing ad never blocks the panel.
	/// </summary>
	IEnumerator WaitForIntersticial()
	{
		yield return new WaitForSeconds (0.6f);

		// Check if it loaded
		if (interstitial.IsLoaded ())
 {
			interstitial.Show ();
			// A shown interstitial can't load again: the next one is a new object.
			this.interstitial = new InterstitialAd("ca-app-pub-0000000000000000/INTERSTITIAL_AD_UNIT_ID");

		}



	// Runs whether or not an ad was shown.
	RequestInterstitial ();



		gameControl.ShowEndGamePanel ();

	}







}
