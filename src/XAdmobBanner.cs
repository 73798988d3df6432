/*
 * Shows a bottom banner ad through the Google Mobile Ads API. The banner's size is derived from
 * the screen size. Update handles a requested close and retries a failed load after 30 seconds of
 * frame time. BannerSizeHeight reports the banner's pixel height only while it is loaded and
 * active, so layouts can make room for it.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;	// anmob

public class XAdmobBanner : XSingleton<XAdmobBanner> {
    // Properities
    public		bool		loaded {get; private set;}
    public		bool		active {get; private set;}

    // Variables
    private		string		bannerIdentifier;
    private		BannerView	bannerView;

    private		bool		doReload;
    private		float		reloadTimer;

    private		bool		closeRequested;

    private		XVector2Int	bannerSizePixel;

    /// <summary>
    /// Awake clears active, so this call only takes effect if it comes after Awake. If active is
    /// set before Start runs, Start shows the banner.
    /// </summary>
    public void CallAwake(string bannerIdentifier) {
        this.bannerIdentifier = bannerIdentifier;
        active = true;
    }

    void Awake() {
        loaded = false;
        active = false;

        doReload = false;

        closeRequested = false;

        bannerView = null;
    }

    void Start() {
        if(active) {
            ShowAds();
        }
    }

    // Update is called once per frame
    void Update() {
        // Close only sets the flag; the banner view is destroyed here, on the next frame.
        if(closeRequested) {
            if(bannerView != null) {
                bannerView.Destroy();
                bannerView = null;
            }

            active = false;
            closeRequested = false;
        }

        if(!active) {return;}

        if(doReload) {
            reloadTimer += Time.deltaTime;
            // The retry only counts down while the banner is active, and each failure restarts the
            // timer at 0.
            if(reloadTimer >= 30.0f) {
                Request();
                doReload = false;
            }
        }
    }

    // Public
    // Show ads
    public void ShowAds() {
        // Converts the pixel size into density-independent units for AdSize. Example: dpi 320
        // gives density 2, and a 1080x1920 screen gives a 972x230.4 px banner, which becomes
        // 486x115 units after truncation.
        float density = Screen.dpi / 160;

        float bannerWidth = Screen.width * 0.9f;
        float bannerHeight = Screen.height * 0.12f;

        float convertBannerWidth = bannerWidth / density;
        float convertBannerHeight = bannerHeight / density;

        AdSize adBanner = new AdSize((int)convertBannerWidth, (int)convertBannerHeight);
        bannerView = new BannerView(bannerIdentifier, adBanner, AdPosition.Bottom);

        // callback
        bannerView.OnAdFailedToLoad += HandleAdLoadFailed;
        bannerView.OnAdLoaded += HandleAdLoaded;

        // The banner size is kept in pixels so BannerSizeHeight can report pixels.
        bannerSizePixel = new XVector2Int((int)bannerWidth, (int)bannerHeight);

        loaded = false;

        Request();
    }

    // Request
    private void Request() {
        AdRequest adRequest = new AdRequest.Builder().Build();
        bannerView.LoadAd(adRequest);

        Debug.Log("Admob request");
    }

    // Close banner ads
    public void Close() {
        // Clearing active at once makes BannerSizeHeight return 0 before the view is actually
        // destroyed.
        closeRequested = true;
        active = false;
    }

    // Events
    public void HandleAdLoadFailed(object sender, AdFailedToLoadEventArgs args) {
        Debug.Log("Admob failed : " + args.Message);

        doReload = true;
        reloadTimer = 0.0f;
    }

    public void HandleAdLoaded(object sender, EventArgs args) {
        loaded = true;
        bannerView.Show();
    }

    public int BannerSizeHeight() {
        if(loaded && active) {
            return bannerSizePixel.height;
        }

        return 0;
    }

    /// <summary>
    /// Passes the pixel height through the RectTransform's LocalSize extension and truncates the
    /// resulting y value.
    /// </summary>
    public int BannerSizeHeight(RectTransform rectTransform) {
        if(loaded && active) {
            return (int)rectTransform.LocalSize(new Vector2(0.0f, BannerSizeHeight())).y;
        }

        return 0;
    }
}
