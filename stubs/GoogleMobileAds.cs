// Stand-in for the mobile ads SDK, not the SDK itself: no network and no ads, only the flags that
// the host shows. LoadAd marks an ad loaded; an interstitial's Show uses it up.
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
	}

	public class InterstitialAd {
		public bool shown;
		bool loaded;
		public InterstitialAd(string adUnitId){ }
		public void LoadAd(AdRequest request){ loaded = true; }
		public bool IsLoaded() => loaded;
		public void Show(){
			shown = loaded;
			loaded = false;
		}
	}
}
