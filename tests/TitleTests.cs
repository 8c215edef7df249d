/*
 * Drives the title screen through its button handlers and checks the windows, scene, settings and
 * save files that result, advancing simulated time with Engine.Run between steps. SaveMission
 * writes a real chapter save file, so the deletion tests have something to remove. Out captures
 * console output, so calls that only print, such as opening links, can be counted.
 */
using System;
using System.IO;
using HOF;
using UnityEngine;
using Xunit;
using G = HOF.GameDataManager;

namespace HOF.Tests
{
    public class TitleTests : GameTest
    {
        /// <summary>
        /// Swaps Console.Out for a StringWriter while the action runs. The finally block restores
        /// the previous writer even if the action throws, and the method returns everything written
        /// in the meantime.
        /// </summary>
        internal static string Out(Action a)
        {
            var o = Console.Out; var w = new StringWriter();
            Console.SetOut(w);
            try { a(); } finally { Console.SetOut(o); }
            return w.ToString();
        }
        bool Saved(string f) => File.Exists(Path.Combine(m_SaveDir, f));
        static GameObject Scene => MissionManager.Instance.NowOpenScene;
        /// <summary>
        /// GetMissionDatas selects chapter i's data first, so the save of key "k" lands in that
        /// chapter's file (for example HOF_1_Mission2 for i = 2).
        /// </summary>
        static void SaveMission(int i) { G.GetMissionDatas(i); G.SaveData("k", "1"); }

        [Fact]
        public void Launch_OpensTitle_StartsAnalytics_MusicAfterOneSecond()
        {
            Assert.True(IsShown(WindowName.Window_Start));
            Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("TalkingDataGA.OnStart("));
            Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("TDGAAccount.SetAccount("));
            // The 0.9 s and then 0.2 s steps bracket the one-second music delay: nothing is
            // playing at 0.9 s, and music is playing by 1.1 s.
            Engine.Run(0.9f);
            Assert.DoesNotContain("(music: bgm1 playing)", Engine.Dump());
            Engine.Run(0.2f);
            Assert.Contains("(music: bgm1 playing)", Engine.Dump());
        }

        [Fact]
        public void StartGame_FadesToSavedScene_PastLastOffersRestartOrReview()
        {
            G.LastMission = 2;
            G.GetMissionDatas(2);
            DataMgr.ExitSceneName = "Kitchen";
            Title.Btn_StartGame();
            // The fade keeps the title visible at 0.5 s and has switched by 1.1 s. The scene that
            // opens is the one stored in ExitSceneName.
            Engine.Run(0.5f);
            Assert.True(IsShown(WindowName.Window_Start));
            Engine.Run(0.6f);
            Assert.False(IsShown(WindowName.Window_Start));
            Assert.True(IsShown(WindowName.Window_Common) && IsShown(WindowName.Window_Bag));
            Assert.Equal("Kitchen", Scene.name);
            // Another 1.1 s lets the black fade image finish and deactivate.
            Engine.Run(1.1f);
            Assert.False(UIRoot.Instance.m_BlackImg.gameObject.activeSelf);

            // With LastMission at 8, starting asks whether to wipe the save and restart instead of
            // loading a chapter.
            G.LastMission = 8;
            Title.Btn_StartGame();
            Assert.Equal("游戏已通关,是否清除存档重新开始?", Dialog.m_CWContent.text);
            // A mask tap must not dismiss this dialog. Cancel leads to the review window instead.
            Dialog.Btn_MaskCancel();
            Assert.True(IsShown(WindowName.Window_CW));
            Dialog.Btn_CWCancel();
            Assert.True(IsShown(WindowName.Window_Review));

            // Gold is raised to 50 before confirming, so the reset to 5 can be seen.
            G.Gold = 50;
            Title.Btn_StartGame();
            Dialog.Btn_CWYes();
            Engine.Run(1.1f);
            Assert.Equal(0, G.LastMission);
            Assert.Equal(5, G.Gold);
            Assert.Equal("MainPanel", Scene.name);
        }

        [Fact]
        public void DebugTaps_ShowPanelOn101st()
        {
            // One hundred taps leave the panel hidden. The 101st tap shows it and turns debug mode
            // on.
            for (int i = 0; i < 100; i++) Title.OnClickDebug();
            Assert.False(Title.m_DebugGo.activeSelf);
            Title.OnClickDebug();
            Assert.True(Title.m_DebugGo.activeSelf && G.IsDebug);
        }

        [Theory]
        [InlineData("", 5, false)]
        [InlineData("abc", 0, true)]
        [InlineData("-1", 5, false)]
        public void DebugStart_Input(string text, int last, bool started)
        {
            // Starting from 5, empty or negative input changes nothing and opens no scene.
            // Non-numeric "abc" still starts a game, at chapter 0.
            G.LastMission = 5;
            Title.m_InputFieldLv.text = text;
            Title.Btn_StartDebugGame();
            Engine.Run(1.1f);
            Assert.Equal(last, G.LastMission);
            Assert.Equal(started, Scene != null);
        }

        [Fact]
        public void DeleteMissionInfo_YesDeletesTheLaunchChapterSave()
        {
            SaveMission(2);
            SaveMission(1);
            G.LastMission = 2;
            // Restart relaunches with LastMission 2, so the delete removes the chapter 2 save. The
            // chapter 1 save must survive, and LastMission drops to 0.
            Restart();
            Title.Btn_DeleteMissionInfo();
            Assert.Equal("确定要删除本章的存档吗？删除后将从头开始。", Dialog.m_CWContent.text);
            Dialog.Btn_CWYes();
            Assert.False(Saved("HOF_1_Mission2"));
            Assert.True(Saved("HOF_1_Mission1"));
            Assert.Equal(0, G.LastMission);
        }

        [Fact]
        public void Wipes()
        {
            SaveMission(3);
            G.IsOpenSound = false; G.Gold = 50; G.LastMission = 3;
            // Deletes the chapter 3 save and resets gold to 5 and LastMission to 0. The sound
            // preference stays off, and Mission0 is written as "1" in the settings.
            Title.Btn_DeleteInfos();
            Assert.False(Saved("HOF_1_Mission3"));
            Assert.False(G.IsOpenSound);
            Assert.Equal(5, G.Gold);
            Assert.Equal(0, G.LastMission);
            Assert.Equal("1", G.m_SettingDic["Mission0"]);

            G.IsGuideOK = true;
            SaveMission(1);
            // The empty bag file for chapter 1 must also be removed by Btn_ClearData(1), which
            // additionally destroys the open bag window.
            File.WriteAllText(Path.Combine(m_SaveDir, "HOF_1_Mission1_Bag"), "");
            Window_Bag.OpenWindow();
            Title.Btn_ClearData(1);
            Assert.False(Saved("HOF_1_Mission1") || Saved("HOF_1_Mission1_Bag"));
            Assert.Null(Win<Window_Bag>(WindowName.Window_Bag));
            Assert.True(G.IsGuideOK);
            // Only argument 0 clears IsGuideOK; argument 1 left it set.
            Title.Btn_ClearData(0);
            Assert.False(G.IsGuideOK);

            G.Gold = 50; G.Language = 2;
            // Btn_ClearAll removes an arbitrary file in the save directory and restores gold 5 and
            // language 1.
            File.WriteAllText(Path.Combine(m_SaveDir, "x"), "");
            Title.Btn_ClearAll();
            Assert.False(Saved("x"));
            Assert.Equal(5, G.Gold);
            Assert.Equal(1, G.Language);
        }

        [Fact]
        public void NextAndBackMission()
        {
            // From 2, Next shows day 3 and Back shows day 2 again. LastMission ends back at 2.
            G.LastMission = 2;
            Title.Btn_NextMission();
            Engine.Run(1.1f);
            var bar = Win<Window_Common>(WindowName.Window_Common);
            Assert.Equal("第 3 天", bar.m_TitleText.text);
            Title.Btn_BackMission();
            Engine.Run(1.1f);
            Assert.Equal("第 2 天", bar.m_TitleText.text);
            Assert.Equal(2, G.LastMission);
        }

        [Fact]
        public void GiftCode_AddsCoinsOrFails()
        {
            // The gift code is read from standard input, so each case feeds one line. A valid code
            // adds 50 gold (5 to 55); an invalid one leaves gold at 55 and never sets BuyItem.
            Console.SetIn(new StringReader("HOF2020\n"));
            Title.Btn_OpenGift();
            Assert.Equal(55, G.Gold);
            Assert.Equal("兑换成功！获得50个金币！", Floating);
            Console.SetIn(new StringReader("BAD\n"));
            Title.Btn_OpenGift();
            Assert.Equal(55, G.Gold);
            Assert.Equal("兑换失败！", Floating);
            Assert.False(G.GetSettingData("BuyItem", false));
        }

        [Theory]
        [InlineData(30, "Unlock", "兑换成功！获得30个金币！")]
        [InlineData(0, "Unlock", "解锁关卡成功")]
        [InlineData(20, "VIP", "兑换成功！获得20个金币！")]
        public void GiftAnswer_OtherTypes(int n, string type, string msg)
        {
            // An empty code opens the gift flow, then the SDK callback answers directly. Every
            // type adds n coins to the starting 5 and sets BuyItem. Unlock with 0 coins reports an
            // unlock instead of coins.
            Console.SetIn(new StringReader("\n"));
            Title.Btn_OpenGift();
            Norvario.SDK.ASCSDKInterface.Instance.OnGetGiftInfo(n, "", type);
            Assert.Equal(5 + n, G.Gold);
            Assert.Equal(msg, Floating);
            Assert.True(G.GetSettingData("BuyItem", false));
        }

        [Fact]
        public void Links_AndAddGlobal()
        {
            var o = Out(() =>
            {
                Title.Btn_Like(); Title.Btn_MoreGame();
                Title.Btn_SettingClick();
                var st = Win<Window_Setting>(WindowName.Window_Setting);
                st.Btn_Like(); st.Btn_MoreGame();
            });
            // Four buttons print four OpenURL lines, and both Like buttons use LikeUrl, so it
            // appears twice. Split returns one more piece than there are matches, hence the minus
            // one.
            Assert.Equal(4, o.Split("OpenURL: ").Length - 1);
            Assert.Equal(2, o.Split("OpenURL: " + AppConst.LikeUrl).Length - 1);
            Assert.Contains("OpenURL: " + AppConst.MoreGameUrl, o);
            // addGlobal adds 10 to the starting 5 gold.
            Title.addGlobal();
            Assert.Equal(15, G.Gold);
        }
    }
}
