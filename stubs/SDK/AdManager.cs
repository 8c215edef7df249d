// Stand-in for the rewarded-ad service (global namespace): the ad is "watched" at once when ready;
// a test may set m_Ready to false.
using System;

public class AdManager
{
    public static readonly AdManager Instance = new AdManager();
    public static bool IsBuyAd;

    public bool m_Ready = true;

    public bool IsRewardAdOk() { return m_Ready; }

    // Reports the ad watched and calls onFinish(true) when ready; otherwise nothing is shown and no answer comes.
    public void ShowRewardAd(Action<bool> onFinish, bool flag)
    {
        if (!m_Ready)
        {
            Console.WriteLine("Rewarded ad: not ready");
            return;
        }
        Console.WriteLine("Rewarded ad watched");
        onFinish?.Invoke(true);
    }
}
