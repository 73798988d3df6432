/*
 * Manages an interstitial ad through the Google Mobile Ads API. The ad is created and loaded in
 * Start, and a new load is requested after it closes, after a failed load and when the app
 * resumes. idleTime grows by frame time and is reset when an ad loads or is shown. When auto-show
 * is on, Update shows the ad once idleTime reaches the interval. idleTime is saved to a file on
 * quit and read back in Start.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;	// anmob

public class XAdmobInterstitial : XSingleton<XAdmobInterstitial> {
    // Properities
    public		double		idleTime {get; private set;}

    public		bool		autoShowValid {get; private set;}
    public		double		autoShowTimeInterval {get; private set;}

    // Variables
    private		string				interstitialIdentifier;

    private		InterstitialAd		interstitialAd;
    private		AdRequest			interstitialRequest;

    /// <summary>
    /// The version number is written first in the save file, and LoadFromFile uses it to choose how
    /// to read the rest.
    /// </summary>
    private		int			version = 1;

    // CallAwake
    public void CallAwake(string interstitialIdentifier) {
        // Start builds the ad from this identifier, so this must be called before Start runs. It
        // also turns auto-show off.
        this.interstitialIdentifier = interstitialIdentifier;

        // No auto show
        AutoShow(false, 0);
    }

    public void AutoShow(bool active, double autoShowTimeInterval) {
        autoShowValid = active;
        this.autoShowTimeInterval = autoShowTimeInterval;
    }

    // Use this for initialization
    void Start() {
        LoadFromFile();

        InitializeAd();
        LoadAd();
    }

    // Update is called once per frame
    void Update() {
        idleTime += Time.deltaTime;
        // Caps the counter at 1e11 seconds so it stops growing.
        if(idleTime > 100000000000.0) {
            idleTime = 100000000000.0;
        }

        // If the ad is not loaded yet, ShowAd does nothing and idleTime keeps growing, so the ad
        // is tried again on every frame until one shows.
        if(autoShowValid && idleTime >= autoShowTimeInterval) {
            ShowAd();
        }
    }

    // Save
    void OnApplicationQuit() {
        SaveToFile();
    }

    void OnApplicationPause(bool pauseStatus) {
        if(pauseStatus == false) {
            LoadAd();
        }
    }

    // Ad
    private void InitializeAd()
    {
        interstitialAd = new InterstitialAd(interstitialIdentifier);
        interstitialAd.OnAdLoaded += HandleAdLoaded;
        interstitialAd.OnAdFailedToLoad += HandleAdFailedToLoad;
        interstitialAd.OnAdOpening += HandleAdOpened;
        interstitialAd.OnAdClosed += HandleAdClosed;
        interstitialAd.OnAdLeavingApplication += HandleAdLeftApplication;
        interstitialRequest = new AdRequest.Builder().Build();
    }

    // events
    private void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");

        idleTime = 0.0;
    }

    private void HandleAdFailedToLoad(object sender, System.EventArgs args)
    {
        print("HandleAdLoaded event received.");

        LoadAd();

        // Example: after a failed load, an idleTime of 50 drops to 40, which delays the next
        // auto-show.
        idleTime *= 0.8f;
    }

    private void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    private void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    private void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");

        LoadAd();
    }

    private void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    // public
    public void LoadAd() {
        // Does nothing until InitializeAd has created the ad.
        if(interstitialAd != null)
            interstitialAd.LoadAd(interstitialRequest);
    }

    public void ShowAd() {
        if(interstitialAd.IsLoaded()) {
            interstitialAd.Show();

            idleTime = 0.0;
        }
    }

    // File
    private string SaveFileName() {
        return "am.dat";
    }

    private string SaveFilePath() {
        return XFileManager.PersistentDataPath() + "/" + SaveFileName();
    }

    private bool SaveFileExists() {
        return XFileManager.Exists(SaveFilePath());
    }

    private void SaveFileRemove() {
        if(SaveFileExists() == true) {
            XFileManager.Remove(SaveFilePath());
        }
    }

    private void SaveToFile() {
        SaveFileRemove();

        XMemoryStream		memoryStream = new XMemoryStream();
        // Writes the version first and then idleTime. The stream is rewound to 0 before it is
        // written out.
        memoryStream.Write(version);
        memoryStream.Write(idleTime);

        memoryStream.Position = 0;

        XFileManager.Write(SaveFilePath(), memoryStream);
    }

    private void LoadFromFile() {
        // Not exists
        if(XFileManager.Exists(SaveFilePath()) == false) {
            idleTime = 0;
            return;
        }

        XMemoryStream	memoryStream = XFileManager.LoadAsMemoryStream(SaveFilePath());

        int		savedVersion = memoryStream.ReadInt();
        // An unknown version is ignored, and idleTime keeps its current value.
        switch(savedVersion) {
            case 1: {
                idleTime = memoryStream.ReadDouble();
            } break;
        }
    }
}
