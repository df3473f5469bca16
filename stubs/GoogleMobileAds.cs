// Stand-in for the Google Mobile Ads plug-in: no ad network is reached. An ad finishes loading one second of
// game time after LoadAd; Show of a loaded ad prints a line, uses the ad up and raises its events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        internal List<string> testDevices = new List<string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build() { return request; }
        }
    }

    public class Reward : EventArgs { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        float loadedAt = float.MaxValue;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loadedAt = Time.time + 1; }

        public bool IsLoaded() { return Time.time >= loadedAt; }

        public void Show()
        {
            if (!IsLoaded()) return;
            Debug.Log("Interstitial ad " + adUnitId + " shown");
            loadedAt = float.MaxValue;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        // Releases the ad; it can no longer be shown.
        public void Destroy() { loadedAt = float.MaxValue; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        string adUnitId;
        float loadedAt = float.MaxValue;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loadedAt = Time.time + 1;
        }

        public bool IsLoaded() { return Time.time >= loadedAt; }

        public void Show()
        {
            if (!IsLoaded()) return;
            Debug.Log("Rewarded video " + adUnitId + " shown");
            loadedAt = float.MaxValue;
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
