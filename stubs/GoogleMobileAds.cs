// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service that cannot be had here:
// a plain replacement with no network. Loading an ad succeeds at once and raises AdLoaded; a loaded
// interstitial shows once; showing prints a line with the ad unit id.
using System;

namespace GoogleMobileAds.Api {
	public class AdSize {
		public static readonly AdSize Banner = new AdSize ();
	}

	public enum AdPosition { Bottom }

	public class AdRequest {
		public class Builder {
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public abstract class Ad {
		readonly string adUnitId;
		protected bool loaded;
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		protected Ad (string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd (AdRequest request) {
			loaded = true;
			AdLoaded?.Invoke (this, EventArgs.Empty);
		}

		protected void Open () {
			Console.WriteLine ("[ad] " + GetType ().Name + " " + adUnitId + " shown");
			AdOpened?.Invoke (this, EventArgs.Empty);
			AdClosed?.Invoke (this, EventArgs.Empty);
		}

		public void Destroy () { loaded = false; }
	}

	public class BannerView : Ad {
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) : base (adUnitId) { }
		public void Show () { if (loaded) Open (); }
		public void Hide () { Console.WriteLine ("[ad] BannerView hidden"); }
	}

	public class InterstitialAd : Ad {
		public InterstitialAd (string adUnitId) : base (adUnitId) { }
		public bool IsLoaded () { return loaded; }
		public void Show () {
			if (!loaded) return;
			loaded = false;
			Open ();
		}
	}
}
