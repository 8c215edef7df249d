/*
 * Checks the game's analytics reports, per-mission saved values, file helpers, the coroutine
 * manager and window opening and closing, each on a game that GameTest has just started. Analytics
 * is read back from TalkingDataGA.Calls, a list of recorded call strings. Most steps clear that
 * list first so that only their own calls are compared. Saved values are checked by writing
 * through the setters and reading back through the getters, including after switching the current
 * mission.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static HOF.GameDataManager;
using static HOF.DataMgr;
using static HOF.FileManager;

namespace HOF.Tests;
public class DataTests : GameTest
{
    /// <summary>
    /// Joining with newlines lets one Contains match several calls in a row, as the
    /// ANONYMOUS/SetGameServer check does.
    /// </summary>
    static string Calls => string.Join("\n", TalkingDataGA.Calls);

    [Fact]
    public void Analysis_Init_Purchase_Events()
    {
        // The start-up calls were recorded by the Restart in GameTest's constructor, before this
        // test began.
        Assert.Contains("TalkingDataGA.OnStart(YOUR_TALKINGDATA_APP_ID, " + P_SDK.Tools.GetChannelStr() + ")", Calls);
        Assert.Contains("TDGAAccount.SetAccount(" + TalkingDataGA.GetDeviceId() + ")", Calls);
        Assert.Contains("TDGAAccount.SetAccountType(ANONYMOUS)\nTDGAAccount.SetGameServer(1.0)", Calls);
        TalkingDataGA.Calls.Clear();
        string got = null;
        GameAnalysis.IAPBuyProduct_Analysis(2, (ok, id) => got = ok + id);
        // GameTest leaves the pay result false, so the callback gets false with product id 2, and
        // only one call is recorded.
        Assert.Equal("False2", got);
        Assert.Single(TalkingDataGA.Calls);
        Norvario.SDK.ASCSDKInterface.Instance.SetTestPayResult(true);
        TalkingDataGA.Calls.Clear();
        GameAnalysis.IAPBuyProduct_Analysis(2, (ok, id) => got = ok + id);
        Assert.Equal("True2", got);
        // Splitting on '(' and ',' leaves the call name at index 0 and the order id, the first
        // argument, at index 1.
        var order = TalkingDataGA.Calls[0].Split('(', ',')[1];
        // Product 2 is reported as 130 coins for 12 CNY, and success is reported under the same
        // order id.
        Assert.Equal(new[] { $"TDGAVirtualCurrency.OnChargeRequest({order}, 130金币, 12, CNY, 130, 其他)", $"TDGAVirtualCurrency.OnChargeSuccess({order})" }, TalkingDataGA.Calls);
        TalkingDataGA.Calls.Clear();
        GameAnalysis.DownEvent("d");
        GameAnalysis.LuckyEvent("l");
        GameAnalysis.OnPurchase("hint", 2, 10);
        GameAnalysis.OnUse("hint", 1);
        // DownEvent uses its argument as both event name and parameter key with value 1, and
        // LuckyEvent reports its argument under the fixed 抽奖 name.
        Assert.Equal("TalkingDataGA.OnEvent(d, {d=1})\nTalkingDataGA.OnEvent(抽奖, {抽奖=l})\nTDGAItem.OnPurchase(hint, 2, 10)\nTDGAItem.OnUse(hint, 1)", Calls);
    }

    /// <summary>
    /// Shortens one SetHXPoint report to space-separated tokens: ^n is a mission begin, =n a
    /// mission completion, +n a start-task event and -n an end-task event, so "^1 +1" means begin
    /// mission 1, then its start event.
    /// </summary>
    static string Hx(string key, int day)
    {
        TalkingDataGA.Calls.Clear();
        GameAnalysis.SetHXPoint(key, day);
        return Calls.Replace("TalkingDataGA.OnEvent(关卡任务, {关卡任务=开始任务:", "+").Replace("TalkingDataGA.OnEvent(关卡任务, {关卡任务=结束任务:", "-")
            .Replace("TDGAMission.OnBegin(", "^").Replace("TDGAMission.OnCompleted(", "=").Replace("})", "").Replace(")", "").Replace("\n", " ");
    }

    [Fact]
    public void Analysis_HXPoint_DayAndKeyToMissions()
    {
        // The missions depend on both key and day: OpenLight begins mission 2 on day 1 and
        // missions 11 and 12 on day 2, and on day 8 it reports nothing. ShowGuide on day 1 and an
        // unknown key also report nothing.
        Assert.Equal("^1 +1", Hx("ShowGuide", 0));
        Assert.Equal("=1 -1", Hx("CloseGuide", 0));
        Assert.Equal("^2 +2", Hx("OpenLight", 1));
        Assert.Equal("^11 +11 ^12 +12", Hx("OpenLight", 2));
        Assert.Equal("^19 +19 ^20 +20 ^21 +21", Hx("OpenLight", 3));
        Assert.Equal("=29 -29 ^31 +31", Hx("Room5", 3));
        Assert.Equal("^45 +45 ^46 +46", Hx("Room5", 4));
        Assert.Equal("=41 -41", Hx("使用二极管", 3));
        Assert.Equal("=47 -47 ^48 +48", Hx("使用二极管", 4));
        Assert.Equal("=64 -64", Hx("Room7", 5));
        Assert.Equal("^67 +67", Hx("Room7", 6));
        Assert.Equal("^59 +59 ^60 +60 ^61 +61 ^62 +62 ^63 +63", Hx("Room6", 5));
        Assert.Equal("^10 +10 =10 -10", Hx("使用食物", 1));
        Assert.Equal("^55 +55 =54 -54", Hx("Combine_HOF_D4Key", 4));
        Assert.Equal("=76 -76 ^77 +77 ^78 +78 ^79 +79 ^80 +80", Hx("门上密码锁", 7));
        Assert.Equal("=80 -80", Hx("HandBloodPutOK", 7));
        Assert.Equal("", Hx("OpenLight", 8));
        Assert.Equal("", Hx("ShowGuide", 1));
        Assert.Equal("", Hx("Nope", 3));
    }

    [Fact]
    public void DataMgr_SaveAndRead()
    {
        // Values are kept per mission: GetMissionDatas(2) selects mission 2's store, so the saves
        // below go there.
        LastMission = 2;
        GetMissionDatas(2);
        SaveInt("i", 12);
        SaveFloat("f", 1.5f);
        SaveString("s", "abc");
        SaveBool("b", true);
        SaveBool("b0", false);
        SaveLong("l", 1L << 40);
        SaveDo("done");
        ExitSceneName = "Corridor";
        BedRoomPosY = -300;
        CorridorPosY = 50;
        // SaveLong's value reads back through GetString as decimal text: 1 << 40 is 1099511627776.
        Assert.Equal((12, 1.5f, "abc", true, "1099511627776"), (GetInt("i"), GetFloat("f"), GetString("s"), GetBool("b"), GetString("l")));
        Assert.False(GetBool("b0", true));
        Assert.True(IsDo("done") && HaveKey("done"));
        Assert.Equal((-300, 50), (BedRoomPosY, CorridorPosY));
        Assert.Equal("Corridor", ExitSceneName);
        // ExitSceneName follows LastMission: mission 3 has none yet, and writing MainPanel there
        // leaves mission 2's Corridor as it was.
        LastMission = 3;
        Assert.Equal("", ExitSceneName);
        ExitSceneName = "MainPanel";
        LastMission = 2;
        Assert.Equal("Corridor", ExitSceneName);
        GetMissionDatas(3);
        // Mission 3's store has no "i", so 0 is returned; switching back to mission 2 gives its 12
        // again.
        Assert.Equal(0, GetInt("i"));
        GetMissionDatas(2);
        Assert.Equal(12, GetInt("i"));
    }

    [Fact]
    public void DataMgr_Defaults_IsDo_GetBool()
    {
        GetMissionDatas(0);
        foreach (var (k, v) in new[] { ("abc", "abc"), ("e", ""), ("one", "1"), ("zero", "0"), ("f", "false") })
            SaveString(k, v);
        // GetInt and GetFloat return the default for stored text that is not a number ("abc") or
        // empty. GetString returns a stored "" and uses its default only for a missing key.
        Assert.Equal((7, 7, 2.5f, 2.5f), (GetInt("abc", 7), GetInt("e", 7), GetFloat("abc", 2.5f), GetFloat("e", 2.5f)));
        Assert.Equal(("d", ""), (GetString("none", "d"), GetString("e", "d")));
        Assert.Equal(new[] { true, false, false }, new[] { "one", "zero", "none" }.Select(IsDo));
        // IsDo is true only for "1". GetBool reads "0" as false and a missing key as its default,
        // and the stored text "false" reads as true.
        Assert.Equal((false, true, true), (GetBool("zero", true), GetBool("none", true), GetBool("f")));
    }

    [Fact]
    public void FileManager_Files()
    {
        Assert.True(WriteFile("a", "long text"));
        // A shorter write replaces the longer text completely, and deleting twice does not throw.
        Assert.True(WriteFile("a", "新"));
        Assert.Equal("新", ReadFile("a"));
        DeleteFile("a");
        DeleteFile("a");
        Assert.Equal("", ReadFile("a"));
        var dir = Path.Combine(m_SaveDir, "d");
        Directory.CreateDirectory(Path.Combine(dir, "sub", "deep"));
        File.WriteAllText(Path.Combine(dir, "sub", "deep", "x"), "x");
        WriteFileByPath(dir, "b", "long text");
        Assert.True(WriteFileByPath(dir, "b", "文本"));
        Assert.Equal("文本", ReadFileByPath(dir, "b"));
        Assert.Equal("", ReadFileByPath(dir, "none"));
        // Writing into a folder that does not exist returns false, both through a path and through
        // a name with a slash.
        Assert.False(WriteFileByPath(Path.Combine(dir, "missing"), "c", "x") || WriteFile("missing/c", "x"));
        // DeleteDirectory removes everything inside, including nested folders, but keeps the
        // folder itself.
        DeleteDirectory(dir);
        Assert.True(Directory.Exists(dir));
        Assert.Empty(Directory.GetFileSystemEntries(dir));
    }

    [Fact]
    public void Coroutines()
    {
        var cm = CoroutineManager.Instance;
        int a = 0, b = 0, f = 0;
        bool d = false;
        IEnumerator Tick(Action act) { while (true) { act(); yield return null; } }
        // Adding under a key already in use replaces the earlier routine. The first has run only
        // one step (a = 1), while the second is still counting.
        cm.AddCoroutine("t", Tick(() => a++));
        cm.AddCoroutine("t", Tick(() => b++));
        Engine.Run(0.1f);
        Assert.Equal((1, 4), (a, b));
        // Removing stops the routine, so b stays 4. An unknown key is ignored.
        cm.RemoveCoroutine("t");
        cm.RemoveCoroutine("none");
        Engine.Run(0.1f);
        Assert.Equal(4, b);
        cm.DelayStart(0.5f, () => d = true);
        // The int overload counts frames, not seconds: after two frames nothing has run, and it
        // has run by the end of the next 0.4 s. The 0.5 s delay has not run after 0.4 s plus two
        // frames, and has after 0.2 s more.
        cm.DelayStart(3, () => f++);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(0, f);
        Engine.Run(0.4f);
        Assert.False(d);
        Assert.Equal(1, f);
        Engine.Run(0.2f);
        Assert.True(d);
    }

    [Fact]
    public void WindowBase_OpenClose()
    {
        var n = WindowName.Window_Tips;
        var t = Open<Window_Tips>(n);
        Open<Window_Bag>(WindowName.Window_Bag);
        // Opening a window that is already open returns the same instance and moves it to the last
        // sibling, in front of the bag window opened after it.
        Assert.Same(t, Open<Window_Tips>(n));
        Assert.Equal(t.transform.parent.childCount - 1, t.transform.GetSiblingIndex());
        Assert.True(t.IsOpen);
        Assert.Equal(n, t.m_WindowName);
        // Closing hides the window but keeps it registered, so Win still finds it.
        t.Btn_CloseWindow();
        Assert.False(t.IsOpen || t.gameObject.activeSelf);
        Assert.Same(t, Win<Window_Tips>(n));
        t.Open();
        t.m_CloseDestroy = true;
        t.Btn_CloseWindow();
        // With m_CloseDestroy the window is destroyed. It compares equal to null by the engine's
        // null rule, and the next Open builds a new one.
        Assert.True(t == null);
        Assert.Null(Win<Window_Tips>(n));
        Assert.NotSame(t, Open<Window_Tips>(n));
    }
}
