/// <summary>
/// Ad controller for banners and interstitials, with a settable preload-after-showing flag.
/// </summary>
public interface IWpAdController {

	bool PreloadedAfterShowing { get; set; }
    
    void ShowBanner();
	void HideBanner();
	
	void LoadInterstitial();
	void ShowInterstitial();
    
    bool HasBanner();
	bool HasInterstitial();

}
