// Stand-in for the ConsoliAds ad service: records what the game asks of it and shows no ad.
using System;
using System.Collections.Generic;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    /// <summary>The userConsent of each initialize call, and the scene index of each interstitial asked for.</summary>
    public readonly List<bool> Initialized = new List<bool>();
    public readonly List<int> Interstitials = new List<int>();

    public void initialize(bool userConsent)
    {
        Initialized.Add(userConsent);
        Console.WriteLine("[ads] initialize(" + userConsent + ")");
    }

    public void ShowInterstitial(int sceneIndex)
    {
        Interstitials.Add(sceneIndex);
        Console.WriteLine("[ads] interstitial " + sceneIndex + " requested");
    }
}
