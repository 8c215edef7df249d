/*
 * Exercises the game's secondary windows (settings, review, photos, end summary, badge award,
 * pause, tips and the collection lists). It opens them directly or through title and chapter
 * flows, then asserts visible objects, texts, alphas and positions after simulated time.
 * Chapter(i) starts a chapter and runs 2.5 s so its scene and bars are up. Pass(i) marks a chapter
 * finished by setting its end-puzzle flag in that chapter's data. Settings written with
 * SaveSetting, and the review flag, must be set before the window or save they feed, so the order
 * of set-up calls matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static HOF.GameDataManager;
using W = HOF.WindowName;

namespace HOF.Tests;
public class WindowTests : GameTest
{
    static Window_Setting Set => Win<Window_Setting>(W.Window_Setting);
    static bool Music(string state) => Engine.Dump().Contains("bgm1 " + state);
    static void Chapter(int i) { LastMission = i; Title.Btn_StartGame(); Engine.Run(2.5f); }
    /// <summary>
    /// GetMissionDatas must run first so the "M&lt;i&gt;_EndPuzzle" flag is saved into chapter i's
    /// data rather than the previously selected chapter.
    /// </summary>
    static void Pass(int i) { GetMissionDatas(i); DataMgr.SaveDo("M" + i + "_EndPuzzle"); }
    /// <summary>
    /// Reads the alpha of g's Image. Collection items count as dimmed below 0.5 and as fully
    /// revealed at 1.
    /// </summary>
    static float A(GameObject g) => g.GetComponent<Image>().color.a;

    [Fact]
    public void Setting_OpenClose_HomeDayRoom()
    {
        // Badge numbers map to slot number minus 2, so "2,5" lights slots 0 and 3 and leaves slot
        // 1 off.
        SaveSetting("Badge", "2,5");
        Title.Btn_SettingClick();
        var s = Set;
        Assert.True(s.m_BadgeGos[3].activeSelf && s.m_BadgeGos[0].activeSelf);
        Assert.False(s.m_BadgeGos[1].activeSelf);
        // Touch input is blocked during the 0.5 s opening slide. After the slide, the mask sits at
        // alpha 200/255 and the left panel at x 0.
        Assert.False(GameBase.CanUITouch);
        Engine.Run(0.5f);
        Assert.True(GameBase.CanUITouch);
        Assert.Equal(200f / 255f, s.m_MaskImg.color.a, 3);
        Assert.Equal(0f, s.m_LeftRt.anchoredPosition.x);
        // Opened from the title, the home button, day label and room label stay hidden. Inside
        // chapter 2 they show "第 2 天" and the room name.
        Assert.False(s.m_HomeGo.activeSelf || s.m_DayGo.activeSelf || s.m_RoomNameGo.activeSelf);
        s.Btn_CloseWindow();
        // Closing slides the panel back to x −580 and clears the mask within 1.2 s.
        Engine.Run(1.2f);
        Assert.False(IsShown(W.Window_Setting));
        Assert.Equal(-580f, s.m_LeftRt.anchoredPosition.x);
        Assert.Equal(0f, s.m_MaskImg.color.a);
        Chapter(2);
        Win<Window_Common>(W.Window_Common).Btn_Setting();
        Engine.Run(0.5f);
        Assert.True(s.m_HomeGo.activeSelf && s.m_DayGo.activeSelf);
        Assert.Equal("第 2 天", s.m_DayText.text);
        Assert.Equal("卧室", s.m_RoomName.text);
        // Home returns to the title, hides the chapter bar and settings, and leaves no open scene.
        s.Btn_Home();
        Engine.Run(1.2f);
        Assert.True(IsShown(W.Window_Start));
        Assert.False(IsShown(W.Window_Common) || IsShown(W.Window_Setting));
        Assert.Null(MissionManager.Instance.NowOpenScene);
    }

    [Theory]
    [InlineData("Corridor2", "走廊")]
    [InlineData("Room3Panel", "储藏室")]
    public void Setting_RoomNameFromScene(string scene, string room)
    {
        GetMissionDatas(2);
        LastMission = 2;
        // The room label follows the saved ExitSceneName that the chapter reopens, for example
        // Corridor2 gives "走廊".
        DataMgr.ExitSceneName = scene;
        Chapter(2);
        Assert.Equal(room, Open<Window_Setting>(W.Window_Setting).m_RoomName.text);
    }

    [Fact]
    public void Setting_SoundToggle()
    {
        // Music must already be playing after 1.2 s so that switching sound off can be seen as
        // paused.
        Engine.Run(1.2f);
        Title.Btn_SettingClick();
        Set.Btn_SoundClick();
        Assert.False(IsOpenSound);
        Assert.True(Music("paused"));
        Assert.Equal("SoundOff", Set.m_SoundIcon.sprite.name);
        // Restart checks that the off state and its icon persist. Switching back on resumes music
        // within 1.2 s.
        Restart();
        Title.Btn_SettingClick();
        Assert.Equal("SoundOff", Set.m_SoundIcon.sprite.name);
        Set.Btn_SoundClick();
        Assert.True(IsOpenSound);
        Assert.Equal("SoundOn", Set.m_SoundIcon.sprite.name);
        Engine.Run(1.2f);
        Assert.True(Music("playing"));
    }

    [Fact]
    public void Setting_ArchiveDotsAndButtons()
    {
        AchievementDot = 2;
        Title.Btn_SettingClick();
        var s = Set;
        DiaryDot = 1; // before Start registers for RefreshRedIcon: only the archive button shows it
        s.Btn_OpenArchive();
        Assert.True(s.m_ArchiveGo.activeSelf && s.m_DiaryDot.activeSelf && s.m_AchievementDot.activeSelf);
        Assert.False(s.m_PhotoDot.activeSelf);
        // After one frame Start has run, so a later change such as PhotoDot = 3 shows on the open
        // archive without reopening it.
        Engine.Frame();
        PhotoDot = 3;
        Assert.True(s.m_PhotoDot.activeSelf);
        // Opening each archive section clears that section's dot and leaves the others.
        s.Btn_Achievement();
        Assert.True(IsShown(W.Window_Achievement));
        Assert.False(s.m_AchievementDot.activeSelf);
        s.Btn_Book();
        Assert.True(IsShown(W.Window_Book));
        Assert.False(s.m_DiaryDot.activeSelf);
        s.Btn_Photo();
        Assert.True(IsShown(W.Window_Photo));
        Assert.False(s.m_PhotoDot.activeSelf);
        s.Btn_Store();
        Assert.True(IsShown(W.Window_Store));
        s.Btn_CloseArchive();
        Assert.False(s.m_ArchiveGo.activeSelf);
    }

    [Fact]
    public void Setting_LanguageRefresh()
    {
        Chapter(3);
        var bar = Win<Window_Common>(W.Window_Common);
        bar.Btn_Setting();
        Assert.Equal("简体中文", Set.m_LanguageText.text);
        // Overwriting both texts shows what RefreshLanguage rewrites. With the language unchanged
        // the bar keeps "x"; after Language = 2 the bar is rebuilt as day 3 and the language label
        // again reads "简体中文".
        Set.m_LanguageText.text = bar.m_TitleText.text = "x";
        Set.RefreshLanguage();
        Assert.Equal("x", bar.m_TitleText.text);
        Language = 2;
        Set.RefreshLanguage();
        Assert.Equal("第 3 天", bar.m_TitleText.text);
        Assert.Equal("简体中文", Set.m_LanguageText.text);
    }

    [Fact]
    public void Review_PassedChapters()
    {
        Title.Btn_LvReview();
        var r = Win<Window_Review>(W.Window_Review);
        Assert.False(r.m_Images[1].gameObject.activeSelf);
        Pass(1);
        IsReview = true; // a chapter passed only in a review save does not count
        Pass(2);
        IsReview = false;
        Title.Btn_LvReview();
        // Image index equals chapter number. Only index 1 is shown, because chapter 2 passed only
        // in review mode and chapter 0 never passed.
        Assert.True(r.m_Images[1].gameObject.activeSelf);
        Assert.False(r.m_Images[0].gameObject.activeSelf || r.m_Images[2].gameObject.activeSelf);
        // An unpassed chapter gives only a floating message and no dialog. A passed one starts a
        // review run with IsReview on and LastMission 1.
        r.Btn_Review(0);
        Assert.Equal("需在主线流程中通过该章节才可以进行回顾", Floating);
        Assert.False(IsShown(W.Window_CW));
        r.Btn_Review(1);
        Engine.Run(2.5f);
        Assert.True(IsReview);
        Assert.Equal(1, LastMission);
        Assert.False(IsShown(W.Window_Review) || IsShown(W.Window_Start));
        Assert.True(IsShown(W.Window_Common) && IsShown(W.Window_Bag));
        Assert.NotNull(MissionManager.Instance.NowOpenScene);
    }

    // Review save of chapter 1: unfinished -> continue keeps it / replay deletes it; finished -> starts at once.
    [Theory]
    [InlineData("continue")]
    [InlineData("replay")]
    [InlineData("finished")]
    public void Review_ContinueOrReplay(string c)
    {
        Pass(1);
        IsReview = true;
        GetMissionDatas(1);
        // Review mode is already on, so this flag goes into the review save of chapter 1: M1_Step
        // leaves it unfinished and M1_EndPuzzle finishes it.
        DataMgr.SaveDo(c == "finished" ? "M1_EndPuzzle" : "M1_Step");
        Title.Btn_LvReview();
        Win<Window_Review>(W.Window_Review).Btn_Review(1);
        if (c != "finished")
        {
            Assert.True(IsShown(W.Window_CW));
            Assert.Equal(("继续", "重玩", "是否继续上次回顾?"), (Dialog.m_CWYesText.text, Dialog.m_CWNoText.text, Dialog.m_CWContent.text));
            // A mask tap leaves the dialog open, so the choice must come from one of its two
            // buttons.
            Dialog.Btn_MaskCancel();
            Assert.True(IsShown(W.Window_CW));
            if (c == "continue") Dialog.Btn_CWYes(); else Dialog.Btn_CWCancel();
        }
        else Assert.False(IsShown(W.Window_CW));
        Engine.Run(2.5f);
        // Only "continue" keeps the Review_HOF_1_Mission1 file and its M1_Step flag. After the
        // run, neither exists for replay or for a finished review save.
        Assert.Equal(c == "continue", File.Exists(Path.Combine(m_SaveDir, "Review_HOF_1_Mission1")));
        Assert.Equal(c == "continue", DataMgr.IsDo("M1_Step"));
        Assert.True(IsShown(W.Window_Common));
    }

    [Fact]
    public void Photo_Pages()
    {
        // The second field marks a photo as found. HOF_Photo1 shows its sprite, HOF_Photo2 has
        // none, and page 1 offers the ad unlock.
        SaveSetting("Photos", "HOF_Photo1|1|0;HOF_Photo2|0|1");
        PhotoDot = 2;
        var p = Window_Photo.OpenWindow();
        Assert.Equal(0, PhotoDot);
        Assert.Equal("HOF_Photo1", p.m_PhotoGo[0].m_PhotoImg.sprite.name);
        Assert.Null(p.m_PhotoGo[1].m_PhotoImg.sprite);
        Assert.True(p.m_ADBtnGo.activeSelf);
        Assert.False(p.m_GoldBtnGo.activeSelf || p.m_TipGo.activeSelf || p.m_WatchBtn.activeSelf);
        // Page 2 belongs to HOF_Photo2, whose entry ends in 1, so its watch button shows. Page 3
        // shows the tip instead, and stepping back restores the watch button.
        p.Btn_Next();
        Assert.True(p.m_PageView.m_Pages[1].activeSelf && p.m_WatchBtn.activeSelf);
        Assert.False(p.m_PageView.m_Pages[0].activeSelf || p.m_TipGo.activeSelf);
        p.Btn_Next();
        Assert.True(p.m_TipGo.activeSelf);
        Assert.False(p.m_WatchBtn.activeSelf);
        p.Btn_Pre();
        Assert.True(p.m_WatchBtn.activeSelf);
    }

    [Fact]
    public void Photo_HintUnlock()
    {
        var p = Window_Photo.OpenWindow();
        // With no ad ready, the unlock only shows a message and creates no photo record. Once
        // ready, it records HOF_Photo1 with WatchTip 1.
        AdManager.Instance.m_Ready = false;
        p.Btn_LockAd();
        Assert.Equal("广告未准备好", Floating);
        Assert.Null(GetPhotoByName("HOF_Photo1"));
        AdManager.Instance.m_Ready = true;
        p.Btn_LockAd();
        Assert.Equal(1, GetPhotoByName("HOF_Photo1").WatchTip);
        Assert.True(p.m_WatchBtn.activeSelf);
        Assert.False(p.m_TipGo.activeSelf);
        p.Btn_ShowWatchTip();
        Assert.True(p.m_WatchTipGo.activeSelf);
        Assert.Equal("HOF_Photo1_tip", p.m_WatchTipImg.sprite.name);
        Assert.Equal(new Vector2(600, 400), p.m_WatchTipImg.rectTransform.sizeDelta);
        Assert.Equal("第一张照片就在卧室里，仔细看看床的周围。", p.m_watchText.text);

        // With CHANNEL_ID 3, the reopened window offers the gold button instead of the ad. At 0
        // gold it asks the player to get coins and unlocks nothing; at 1 gold it spends the coin
        // and unlocks HOF_Photo2's hint.
        Environment.SetEnvironmentVariable("CHANNEL_ID", "3");
        Gold = 0;
        p.Btn_Next();
        p = Window_Photo.OpenWindow();
        Assert.True(p.m_GoldBtnGo.activeSelf);
        Assert.False(p.m_ADBtnGo.activeSelf);
        p.Btn_LockAd();
        Assert.True(IsShown(W.Window_CW));
        Assert.Equal("金币不足，是否前往获取金币？", Dialog.m_CWContent.text);
        Assert.Null(GetPhotoByName("HOF_Photo2"));
        Gold = 1;
        p.Btn_LockAd();
        Assert.Equal(0, Gold);
        Assert.Equal(1, GetPhotoByName("HOF_Photo2").WatchTip);
        Assert.True(p.m_WatchBtn.activeSelf);
    }

    [Fact]
    public void End_Summary()
    {
        SaveSetting("Badge", "2,5");
        SaveSetting("Photos", "HOF_Photo1|1|0;HOF_Photo2|0|1");
        SaveSetting("Books", "HOF_Diary1|1|0;HOF_Diary2|1|0;HOF_Diary3|0|0");
        // The achievement save is a JSON dictionary. Three entries of "1" give the 3/12 count
        // below.
        FileManager.WriteFile("SaveAchievement", JsonUtility.ToJson(new SerializationDictionary<string, string>(
            new Dictionary<string, string> { { "1", "1" }, { "2", "1" }, { "3", "1" }, { "4", "0" } })));
        Chapter(3);
        var e = Window_End.OpenWindow();
        // After the end window opens from chapter 3, LastMission reads 4.
        Assert.Equal(4, LastMission);
        // Expected counts: badges "2,5" give 2/7, one found photo gives 1/5, and two diaries with
        // a second field of 1 give 2/7.
        Assert.Equal(new[] { "勋章收集(2/7)", "成就收集(3/12)", "照片收集(1/5)", "日记收集(2/7)" },
            new[] { e.m_Text1.text, e.m_Text2.text, e.m_Text3.text, e.m_Text4.text });
        Assert.False(GameBase.CanUITouch || e.m_MedalGo.activeSelf);
        // The summary reveals in stages. Medals appear after 1.1 s and achievements 2.5 s later.
        // Input stays blocked for another 2 s (1.6 then 0.4), by which point photo items reach
        // full alpha. Diary items reach full alpha 2.5 s after that.
        Engine.Run(1.1f);
        Assert.True(e.m_MedalGo.activeSelf && e.m_MedalImgs[6].gameObject.activeSelf);
        // Slots use badge number minus 2, so Badge2 is in slot 0, Badge5 in slot 3, and unearned
        // slots have no sprite.
        Assert.Equal(new[] { "Badge2", null, null, "Badge5" }, e.m_MedalImgs.Take(4).Select(i => i.sprite?.name));
        Assert.False(e.m_AchievementGo.activeSelf);
        Engine.Run(2.5f);
        Assert.True(e.m_AchievementGo.activeSelf);
        Assert.Equal(0.25f, e.m_ScrollBar.size);
        Assert.True(A(e.m_PhotoItems["HOF_Photo1"]) < 0.5f);
        Assert.False(GameBase.CanUITouch);
        Engine.Run(1.6f);
        Assert.False(GameBase.CanUITouch);
        Engine.Run(0.4f);
        Assert.True(GameBase.CanUITouch);
        Assert.Equal(1f, A(e.m_PhotoItems["HOF_Photo1"]));
        Assert.True(A(e.m_BookItems["HOF_Diary2"]) < 0.5f);
        Engine.Run(2.5f);
        Assert.Equal(1f, A(e.m_BookItems["HOF_Diary2"]));
        // Returning to the start shows the title after 2.5 s, hides the chapter bar and destroys
        // the end window.
        e.Btn_BackStart();
        Engine.Run(2.5f);
        Assert.True(IsShown(W.Window_Start));
        Assert.False(IsShown(W.Window_Common));
        Assert.Null(Win<Window_End>(W.Window_End));
    }

    [Fact]
    public void GetBadge_Award()
    {
        // Owned badge 2 lights slot 0. Awarded badge 3 belongs in slot 1, which lights only after
        // the award sequence ends.
        SaveSetting("Badge", "2");
        var w = Window_GetBadge.OpenWindow();
        int called = 0;
        w.ShowBadge(3, () => called++);
        Assert.True(w.m_BadgeGos[0].activeSelf);
        Assert.False(w.m_BadgeGos[1].activeSelf);
        Assert.Equal("Badge3", w.m_BadgeImg.sprite.name);
        // The first getBadge brings the badge row in, and 1.6 s later it sits at x 0 at full
        // opacity.
        w.getBadge();
        Engine.Run(1.6f);
        Assert.Equal(0f, w.m_Badges.anchoredPosition.x);
        Assert.Equal(1f, w.m_CGroup.alpha);
        // Two more calls move the row to x −519 within 0.5 s. Then the particle effect plays and
        // the image grows to 118.63 × 132.51. After 1.5 s more the callback has run once, the
        // window is closed and the row is back at x 0.
        w.getBadge();
        w.getBadge();
        Engine.Run(0.5f);
        Assert.Equal(-519f, w.m_Badges.anchoredPosition.x);
        Engine.Run(1.6f);
        Assert.True(w.m_Particle.gameObject.activeSelf);
        Assert.Equal(new Vector2(118.63f, 132.51f), w.m_BadgeImg.rectTransform.sizeDelta);
        Engine.Run(1.5f);
        Assert.Equal(1, called);
        Assert.False(IsShown(W.Window_GetBadge));
        Assert.True(w.m_BadgeGos[1].activeSelf);
        Assert.Equal(0f, w.m_Badges.anchoredPosition.x);

        // Appending a ninth slot lets ShowBadge(9) be tried. The window stays closed and the
        // callback count stays at 1 even after 5 s.
        w.m_BadgeGos = w.m_BadgeGos.Append(new GameObject("Badge9")).ToArray();
        w.ShowBadge(9, () => called++);
        Assert.False(IsShown(W.Window_GetBadge));
        w.getBadge();
        Engine.Run(5f);
        Assert.Equal(1, called);
    }

    [Fact]
    public void Pause_StopsTimeAndMusic()
    {
        Engine.Run(1.2f);
        // OnApplicationPause is private, so it is invoked through reflection. Passing false shows
        // nothing. Passing true opens the pause window, freezes Time.time and pauses music, and
        // closing the window resumes both.
        var pause = typeof(GameManager).GetMethod("OnApplicationPause", BindingFlags.NonPublic | BindingFlags.Instance);
        pause.Invoke(GameManager.Instance, new object[] { false });
        Assert.False(IsShown(W.Window_Pause));
        pause.Invoke(GameManager.Instance, new object[] { true });
        Assert.True(IsShown(W.Window_Pause));
        float t = Time.time;
        Engine.Run(1f);
        Assert.Equal(t, Time.time);
        Assert.True(Music("paused"));
        Win<Window_Pause>(W.Window_Pause).Btn_CloseWindow();
        Engine.Run(1f);
        Assert.True(Time.time > t);
        Assert.True(Music("playing"));
        Assert.False(IsShown(W.Window_Pause));
    }

    [Fact]
    public void Tips_OpenGetClose()
    {
        var t = Window_Tips.OpenWindow();
        Assert.Same(t, Window_Tips.GetWindow());
        Assert.True(IsShown(W.Window_Tips));
        Window_Tips.CloseWindow();
        Assert.False(IsShown(W.Window_Tips));
        // GetWindow still returns the same instance after CloseWindow.
        Assert.Same(t, Window_Tips.GetWindow());
    }

    [Fact]
    public void ChapterBar_Bag_Achievements_Diary()
    {
        Chapter(2);
        Assert.Equal("第 2 天", Win<Window_Common>(W.Window_Common).m_TitleText.text);
        Assert.True(IsShown(W.Window_Bag));
        // Opening each list window zeroes its dot. The diary list shows only books with 1 in the
        // second field, so HOF_Diary2 is left out.
        AchievementDot = 1;
        var a = Open<Window_Achievement>(W.Window_Achievement);
        Assert.Equal("成就收集(0/12)", a.m_CountText.text);
        Assert.StartsWith("1 初来乍到\n2 重见光明", a.m_ListText.text);
        Assert.Equal(0, AchievementDot);
        SaveSetting("Books", "HOF_Diary1|1|0;HOF_Diary2|0|0;HOF_Diary3|1|0");
        DiaryDot = 1;
        Assert.Equal("HOF_Diary1\nHOF_Diary3", Window_Book.OpenWindow().m_ListText.text);
        Assert.Equal(0, DiaryDot);
    }
}
