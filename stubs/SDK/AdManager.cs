// Stand-in for the rewarded-ad service (global namespace): the ad is "watched" at once;
// a test may set m_Ready to false so that IsRewardAdOk answers not ready.
using System;

public class AdManager
{
    public static readonly AdManager Instance = new AdManager();
    public static bool IsBuyAd;

    public bool m_Ready = true;

    public bool IsRewardAdOk() { return m_Ready; }

    // Reports the ad watched and calls onFinish(true).
    public void ShowRewardAd(Action<bool> onFinish, bool flag)
    {
        Console.WriteLine("Rewarded ad watched");
        onFinish?.Invoke(true);
    }
}
