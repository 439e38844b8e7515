/*
 * Wraps Google Mobile Ads through one instance that persists across scene loads. Start requests an
 * interstitial, so a later ShowBigBanner can show it once it has loaded. The bottom banner exists
 * only after RequestShowSmallBanner. Every ad event handler here only logs a message.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class ShowAdmob : MonoBehaviour {

	BannerView bannerView;
	InterstitialAd interstitial;
	
	private static ShowAdmob mInstance = null;
	public static ShowAdmob Instance
	{
		get{
			if(mInstance == null)
			{
				mInstance = FindObjectOfType<ShowAdmob>();
			}
			return mInstance;
		}
	}

	/// <summary>
	/// Public ad unit IDs for the banner and the interstitial, filled outside this code.
	/// </summary>
	public string adUnitID;
	public string interUnitID;

	/// <summary>
	/// Keeps the first instance and destroys the whole GameObject of any later copy, such as one in
	/// a scene loaded again.
	/// </summary>
	void Awake()
	{
		if(mInstance)
		{
			Destroy(gameObject);
		}else{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	// Use this for initialization
	void Start () {
		RequestShowBigBanner ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void RequestShowSmallBanner()
	{
		// bannerView is assigned only here, so HideSmallBanner, ShowSmallBanner and
		// DestroySmallBanner need this call first. Each call builds a new banner and subscribes
		// the handlers to it.
		bannerView = new BannerView (adUnitID, AdSize.Banner, AdPosition.Bottom);
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		AdRequest request = new AdRequest.Builder().Build ();
		bannerView.LoadAd (request);
	}
	
	public void RequestShowBigBanner()
	{
		// Each call replaces interstitial with a new object that has not loaded yet.
		interstitial = new InterstitialAd (interUnitID);
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		interstitial.LoadAd (createAdRequest ());
	}
	
	AdRequest createAdRequest()
	{
		return new AdRequest.Builder ()
			.Build ();
	}
	
	// Show fullscreen interstitial
	public void ShowInter()
	{
		RequestShowBigBanner ();
		interstitial.Show ();
	}
	
	// Hides the ad in smallBanner.
	public void HideSmallBanner()
	{
		bannerView.Hide ();
	}
	
	// Clean up smallBanner when scene will be closed.
	public void DestroySmallBanner()
	{
		bannerView.Destroy ();
	}
	
	// Clean up BigBanner when scene will be closed.
	public void DestroyBigBanner()
	{
		interstitial.Destroy ();
	}
	
	// Shows the ad.
	public void ShowSmallBanner()
	{
		bannerView.Show ();
	}

	public void ShowBigBanner()
	{
		// Shows only an ad that has finished loading. Otherwise the call does nothing and makes no
		// new request.
		if(interstitial.IsLoaded())
			interstitial.Show ();
	}
	
	/// <summary>
	/// Banner event handlers. Each prints a log line, and the failure handler includes the failure
	/// message.
	/// </summary>
	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		print ("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print (
			"HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleAdOpened(object sender, System.EventArgs args)
	{
		print ("HandleAdOpened event received");
	}
	
	void HandleAdClosing(object sender, System.EventArgs args)
	{
		print ("HandleAdClosing event received");
	}
	
	public void HandleAdClosed(object sender, System.EventArgs args)
	{
		print ("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication(object sender, System.EventArgs args)
	{
		print ("HandleAdLeftApplication event received");
	}
	
	/// <summary>
	/// Interstitial counterparts of the banner handlers, which also only log.
	/// </summary>
	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
	{
		print ("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print (
			"HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, System.EventArgs args)
	{
		print ("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, System.EventArgs args)
	{
		print ("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{
		print ("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
	{
		print ("HandleInterstitialLeftApplication event received");
	}

}
