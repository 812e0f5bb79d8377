// Stand-in for the mobile ads SDK, not the SDK itself: no network and no ads, only the flags that
// the host shows. LoadAd marks an ad loaded; an interstitial's Show puts it on the screen, and a
// shown interstitial, as in the SDK, loads no more.
namespace GoogleMobileAds.Api {

	public class AdRequest {
		public class Builder {
			public Builder AddTestDevice(string deviceId) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class BannerView {
		public bool shown;
		public BannerView(string adUnitId, AdSize size, AdPosition position){ }
		public void LoadAd(AdRequest request){ }
		public void Show(){ shown = true; }
		public void Hide(){ shown = false; }
		public void Destroy(){ shown = false; }
	}

	public class InterstitialAd {
		// The interstitial on the screen, until the host closes it.
		public static InterstitialAd onScreen;
		bool loaded, used;
		public InterstitialAd(string adUnitId){ }
		public void LoadAd(AdRequest request){ loaded = !used; }
		public bool IsLoaded() => loaded;
		public void Show(){
			if (loaded)
				(onScreen, used) = (this, true);
			loaded = false;
		}
		public void Destroy(){ loaded = false; }
	}
}
