using System;
using uxLib.Ads;

/// <summary>
/// The ads the game shows: interstitials in the free version, skippable and rewarded videos.
/// </summary>
public static class AdHelper
{
    public static bool HasRewardedVideo
    {
        get { return uxAppodeal.Instance.IsLoaded(uxAppodealAdType.RewardedVideo); }
    }

    /// <summary>
    /// Shows a rewarded video; callBack gets whether it was watched to the end.
    /// </summary>
    public static void ShowRewaredVideo(Action<bool> callBack)
    {
        uxAppodeal.Instance.Show(uxAppodealAdType.RewardedVideo, callBack);
    }

    public static void ShowSkippableVideo(Action<bool> callBack)
    {
        uxAppodeal.Instance.Show(uxAppodealAdType.SkippableVideo, callBack);
    }

    public static void ShowInterstitial()
    {
        if (uxAssembly.Instance.IsFree)
            uxAppodeal.Instance.Show(uxAppodealAdType.Interstitial);
    }

    /// <summary>
    /// Shows an interstitial when the turn reaches the stage the configuration names
    /// (0: question and report, 1: audience).
    /// </summary>
    public static void ShowStagedInterstitial(int stage = 0)
    {
        if (stage == AppConfigurator.Instance.InterstitialStage)
            ShowInterstitial();
    }
}
