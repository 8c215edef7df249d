/*
 * Drives the confirm dialog (Window_CW) and the store window through their buttons, then checks
 * texts, button groups, gold, callbacks and analytics calls. Dialog reads the registered dialog
 * window, and Cw opens it each time it is read. A fresh save starts with 5 gold, which the reward
 * and purchase sums build on. Payment fails unless a test turns on the test pay result, and offers
 * are set up through LuckyDoubleBuyTime relative to the SDK timestamp.
 */
using System;
using HOF;
using UnityEngine;
using Xunit;
using G = HOF.GameDataManager;

namespace HOF.Tests
{
    public class DialogStoreTests : GameTest
    {
        /// <summary>
        /// The SDK timestamp, cast to int, is used for offer end times such as Now + 100.
        /// </summary>
        static int Now => (int)Norvario.SDK.Tools.Timestamp();
        static Window_CW Cw => Window_CW.OpenWindow();
        static void NotEnough()
        {
            // The dialog shows this text when there is too little gold; its yes button then reads
            // 获取金币.
            Assert.Equal("金币不足，是否前往获取金币？", Dialog.m_CWContent.text);
            Assert.Equal("获取金币", Dialog.m_CWOKText.text);
        }

        [Fact]
        public void Notices_AndAnswers()
        {
            foreach (var (show, text) in new (Action<Window_CW>, string)[] {
                (d => d.ShowConnectionFailed(), "请检查网络连接后再试。"),
                (d => d.ShowAdEnough(), "今天的广告次数已用完，请明天再来。"),
                (d => d.ShowAdNotReady(), "广告还没有准备好，请稍后再试。") })
            {
                show(Cw);
                Assert.Equal(text, Dialog.m_CWContent.text);
                // Each notice shows only the OK button group, never the yes/no one.
                Assert.True(Dialog.m_CWOkGo.activeSelf && !Dialog.m_CWYNGo.activeSelf);
            }
            Cw.ShowConnectionFailed();
            Assert.Equal("网络连接失败", Dialog.m_CWTitleText.text);

            int yes = 0, no = 0;
            // Sets both callbacks directly on the dialog, so a test can check which button runs
            // which.
            Action answers = () => { Dialog.m_YesCallback = () => yes++; Dialog.m_CancelCallback = () => no++; };
            Cw.ShowADConfirm(5);
            Assert.Equal("观看一段广告即可获得5个金币，是否观看？", Dialog.m_CWContent.text);
            Assert.True(Dialog.m_CWYNGo.activeSelf && !Dialog.m_CWOkGo.activeSelf);
            answers();
            // A mask tap runs the cancel callback once and hides the dialog.
            Dialog.Btn_MaskCancel();
            Assert.Equal((0, 1), (yes, no));
            Assert.False(IsShown(WindowName.Window_CW));
            // The close button hides the dialog without running a callback. The callbacks stay
            // set, so the cancel and yes buttons below still run them.
            Cw.Btn_Close();
            Assert.Equal((0, 1), (yes, no));
            Assert.False(IsShown(WindowName.Window_CW));
            Cw.Btn_CWCancel();
            Assert.Equal((0, 2), (yes, no));
            Cw.Btn_CWYes();
            Assert.Equal((1, 2), (yes, no));
            // a Show clears the callbacks left by the one before
            foreach (Action<Window_CW> show in new Action<Window_CW>[] { d => d.ShowAdEnough(), d => d.ShowADConfirm(1) })
            {
                answers();
                show(Cw);
                Dialog.Btn_CWYes();
            }
            Assert.Equal((1, 2), (yes, no));
            // With IsClickMaskClose off, a mask tap neither runs cancel nor hides the dialog.
            Cw.IsClickMaskClose = false;
            answers();
            Dialog.Btn_MaskCancel();
            Assert.Equal((1, 2), (yes, no));
            Assert.True(IsShown(WindowName.Window_CW));
        }

        [Fact]
        public void UseGold_CheckedAtOpen_ActionBeforeGoldTaken()
        {
            G.Gold = 10;
            int seen = -1;
            // Gold is checked when the dialog opens. On Yes the action runs before the cost is
            // taken, so it sees 10 and the gold then becomes 7.
            Cw.ShowUseGoldConfirm(3, () => seen = G.Gold);
            Assert.Equal("是否花费3个金币？", Dialog.m_CWContent.text);
            Dialog.Btn_CWYes();
            Assert.Equal((10, 7), (seen, G.Gold));

            Cw.ShowUseGoldConfirm(7, () => seen = G.Gold);
            Assert.Equal("是否花费7个金币？", Dialog.m_CWContent.text);
            // Gold drops below the cost after opening. Yes is not checked again, so the action
            // sees 2 and the gold goes to 2 - 7 = -5.
            G.Gold = 2;
            Dialog.Btn_CWYes();
            Assert.Equal((2, -5), (seen, G.Gold));

            seen = -1;
            // With -5 gold at opening, the not-enough dialog appears instead, and its yes opens
            // the store without running the action.
            Cw.ShowUseGoldConfirm(1, () => seen = 0);
            NotEnough();
            Dialog.Btn_CWYes();
            Assert.Equal(-1, seen);
            Assert.True(IsShown(WindowName.Window_Store));
        }

        [Fact]
        public void Skip_GoldCheckedAtYes()
        {
            G.Gold = 0;
            int seen = -1;
            // The skip cost is checked only at Yes, so opening with 0 gold still shows the skip
            // dialog. With 3 gold at Yes, the action sees 3 and the gold becomes 0.
            Cw.ShowSkipConfirm(3, () => seen = G.Gold);
            Assert.Equal("是否花费3个金币跳过？", Dialog.m_CWContent.text);
            Assert.Equal("跳过", Dialog.m_CWYesText.text);
            G.Gold = 3;
            Dialog.Btn_CWYes();
            Assert.Equal((3, 0), (seen, G.Gold));

            seen = -1;
            G.Gold = 5;
            Cw.ShowSkipConfirm(3, () => seen = 0);
            // There are 5 gold at opening but only 2 at Yes, so the action is skipped, gold is
            // unchanged and the dialog stays open with the not-enough text.
            G.Gold = 2;
            Dialog.Btn_CWYes();
            Assert.Equal((-1, 2), (seen, G.Gold));
            Assert.True(IsShown(WindowName.Window_CW));
            NotEnough();
        }

        [Fact]
        public void RewardAppraiseCongratulation()
        {
            var store = Window_Store.OpenWindow();
            Cw.ShowRewardGold(7);
            // 5 + 7 = 12, and the open store's label follows the gold at once.
            Assert.Equal((12, "12"), (G.Gold, store.m_GoldCount.text));
            Assert.Equal("获得7个金币！", Dialog.m_CWContent.text);

            Cw.ShowAppraiseConfirm(9);
            Assert.Equal("给我们一个好评，即可获得9个金币！", Dialog.m_CWContent.text);
            // The appraise reward is not paid on opening. Yes opens LikeUrl and then adds 9 (12 →
            // 21), sets IsAppraise and shows the floating text.
            Assert.Equal(12, G.Gold);
            Assert.Contains("OpenURL: " + AppConst.LikeUrl, TitleTests.Out(Dialog.Btn_CWYes));
            Assert.Equal((21, "21"), (G.Gold, store.m_GoldCount.text));
            Assert.True(G.IsAppraise);
            Assert.Equal("获得9个金币！", Floating);

            int called = 0;
            foreach (var yes in new[] { true, false })
            {
                Window_Start.CloseWindow();
                // The callback runs on both Yes and Cancel, each time after the start window is
                // shown again, but only Yes opens LikeUrl.
                Cw.ShowCongratulation(() => { called++; Assert.True(IsShown(WindowName.Window_Start)); });
                Assert.Equal("恭喜", Dialog.m_CWTitleText.text);
                var o = TitleTests.Out(yes ? Dialog.Btn_CWYes : Dialog.Btn_CWCancel);
                Assert.Equal(yes, o.Contains("OpenURL: " + AppConst.LikeUrl));
            }
            Assert.Equal(2, called);
        }

        [Fact]
        public void Buy_UnpaidFails_PaidAddsCoins()
        {
            var store = Window_Store.OpenWindow();
            var item = store.m_StoreItems[1];
            // Slot 1 shows 130 coins for 12 with its first-buy badge on. GameAnalysis reports
            // product 2 the same way.
            Assert.Equal(("130", "12"), (item.m_NumText.text, item.m_PriceText.text));
            Assert.True(item.m_FirstBuyGo.activeSelf);
            // An unpaid buy shows the failure text and records the charge request but no success,
            // and gold stays at the starting 5.
            item.Btn_Buy();
            Assert.Equal("购买失败!", Floating);
            Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("TDGAVirtualCurrency.OnChargeRequest("));
            Assert.DoesNotContain(TalkingDataGA.Calls, c => c.StartsWith("TDGAVirtualCurrency.OnChargeSuccess("));
            Assert.Equal(5, G.Gold);

            Norvario.SDK.ASCSDKInterface.Instance.SetTestPayResult(true);
            item.Btn_Buy();
            // 5 + 130 = 135. A paid buy also saves BuyItem, sets IsBuyAd and hides the badge.
            Assert.Equal((135, "135"), (G.Gold, store.m_GoldCount.text));
            Assert.Equal("购买成功", Floating);
            Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("TDGAVirtualCurrency.OnChargeSuccess("));
            Assert.True(G.GetSettingData("BuyItem", false) && AdManager.IsBuyAd);
            Assert.False(item.m_FirstBuyGo.activeSelf);
        }

        // gold added and the amount reported in the charge request agree
        [Theory]
        [InlineData(0, false, false, 90)]
        [InlineData(0, false, true, 60)]
        [InlineData(0, true, true, 90)]
        [InlineData(0, true, false, 120)]
        [InlineData(1, true, false, 260)]
        public void Buy_OfferAndFirstBuyAmounts(int slot, bool offer, bool bought, int coins)
        {
            // Store slots are 0-based and product ids 1-based.
            var id = slot + 1;
            // An offer counts as running while LuckyDoubleBuyTime is in the future. Here it ends
            // 100 s after the SDK's now.
            if (offer) G.LuckyDoubleBuyTime = Now + 100;
            // The FirstBuy setting for this product marks it as bought before.
            if (bought) G.SaveSetting("FirstBuy" + id, "1");
            var store = Window_Store.OpenWindow();
            Norvario.SDK.ASCSDKInterface.Instance.SetTestPayResult(true);
            store.m_StoreItems[slot].Btn_Buy();
            Assert.Equal(5 + coins, G.Gold);
            Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("TDGAVirtualCurrency.OnChargeRequest(") && c.EndsWith(", " + coins + ", 其他)"));
            // A buy during the offer sets the time to -1 and saves a per-product flag; otherwise
            // the time stays 0. In both cases the banner and the badge end up hidden.
            Assert.Equal(offer ? -1 : 0, G.LuckyDoubleBuyTime);
            Assert.Equal(offer, G.GetSettingData("LuckyDoubleBuyTime" + id, false));
            Assert.False(store.m_OneBuyOneObj.activeSelf);
            Assert.False(store.m_StoreItems[slot].m_FirstBuyGo.activeSelf);
        }

        [Fact]
        public void Buy_UnknownProductAddsNothing()
        {
            var store = Window_Store.OpenWindow();
            // Product id 9 matches no store item: only an error is written, no gold is added and
            // IsBuyAd stays off. BuyItem is still saved, and no floating text is shown.
            Assert.Contains("Error: ------内购错误-------", TitleTests.Out(() => store.BuyProductCall(true, new IAPItem { ID = 9 })));
            Assert.Equal(5, G.Gold);
            Assert.False(AdManager.IsBuyAd);
            Assert.True(G.GetSettingData("BuyItem", false));
            Assert.Null(Floating);
        }

        [Fact]
        public void OfferBanner_CountsDownThenHides()
        {
            var store = Window_Store.OpenWindow();
            // Without an offer the banner stays hidden. It is only checked on Open, so the test
            // closes and reopens after setting the time.
            Assert.False(store.m_OneBuyOneObj.activeSelf);
            store.Close();
            G.LuckyDoubleBuyTime = Now + 100;
            store.Open();
            Assert.True(store.m_OneBuyOneObj.activeSelf && store.m_StoreItems[0].m_OfferGo.activeSelf);
            // 100 s left shows as 00:01:..; about 10 s left shows as 00:00:.. after running the
            // engine for 1.1 s.
            Assert.StartsWith("00:01:", store.m_OneBuyOneTxt.text);
            G.LuckyDoubleBuyTime = Now + 10;
            Engine.Run(1.1f);
            Assert.StartsWith("00:00:", store.m_OneBuyOneTxt.text);
            // Once the end time has passed, the next refresh hides both the banner and slot 0's
            // offer badge.
            G.LuckyDoubleBuyTime = Now - 1;
            Engine.Run(1.1f);
            Assert.False(store.m_OneBuyOneObj.activeSelf || store.m_StoreItems[0].m_OfferGo.activeSelf);
        }

        [Fact]
        public void OnCloseAction_RunsOnce()
        {
            int n = 0;
            var store = Window_Store.OpenWindow();
            store.onCloseAction = () => n++;
            store.Btn_CloseWindow();
            // A later close, on a window opened without setting an action, does not run the first
            // action again, so n stays 1.
            Window_Store.OpenWindow().Btn_CloseWindow();
            Assert.Equal(1, n);
        }
    }
}
