/*
 * Sends game analytics to TalkingData Game Analytics. Init starts the session with the app's
 * channel and registers an anonymous account keyed by the device id. The purchase helpers wrap
 * IAPManager, so each charge is reported as a request and, on success, as a completion under one
 * generated order id; the item and lottery helpers send single events. SetHXPoint turns a day
 * number and a progress key into numbered missions through OnBegin and OnCompleted, which both
 * send a "关卡任务" custom event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HOF
{
    public static class GameAnalysis
    {
        //设备上线初始化
        public static void Init()
        {
            //渠道
            // The channel string comes from P_SDK and is passed to OnStart together with the app
            // id.
            var strChannel = P_SDK.Tools.GetChannelStr();
            Debug.Log("------------渠道----------" + strChannel);
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", strChannel);

            //设置账号
            SetAccount();
        }

        //设置账号
        public static void SetAccount()
        {
            // The account id is the TalkingData device id, marked anonymous, and the app version
            // from AndroidJavaClassMgr is passed as the game server.
            var tdAccount = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
            tdAccount.SetAccountType(AccountType.ANONYMOUS);
            tdAccount.SetGameServer(AndroidJavaClassMgr.Instance.GetAppVer());
            //金币
            CheckGoldNum();
        }

        /// <summary>
        /// IAP
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="paySuccess"></param>
        public static void IAPBuyProduct_Analysis(int ID, Action<bool, string> paySuccess)
        {
            // A GUID followed by P_SDK.Tools.RandomString(10, true) gives each purchase attempt
            // its own order id, which links the charge request to its success event.
            var orderId = Guid.NewGuid().ToString() + P_SDK.Tools.RandomString(10, true);
            // The request is reported before BuyProduct starts, so a purchase that fails or is
            // cancelled still appears as a request without a success.
            OnChargeRequest(orderId, ID);
            IAPManager.Instance.BuyProduct(ID, (isSuccess, iAPItem) =>
            {
                // Only a successful result reports OnChargeSuccess; the caller's callback gets
                // both outcomes, with the product ID as text, once: a later result for the same
                // purchase does not call it again.
                if (isSuccess)
                {
                    OnChargeSuccess(orderId, ID);
                }
                if (paySuccess != null)
                {
                    paySuccess(isSuccess, ID.ToString());
                    paySuccess = null;
                }

            });
        }

        /// <summary>
        /// 请求购买
        /// </summary>
        public static void OnChargeRequest(string nowBuyOrderId, int ID)
        {
            // Collects price, amount and item name for the charge request; the currency type stays
            // the fixed label "其他" and the price is always sent as CNY.
            string currencyType = "其他";

            IAPItem iapItem = IAPManager.Instance.GetIAPItemByID(ID);
            string priceDes = iapItem.Price;
            if (priceDes.IsNull())
            {
                Debug.LogError("获取价格错误--->ID:" + ID);
            }


            double price = 0;
            try
            {
                // If the price text does not parse as a number, the error is logged and the
                // request is still sent with price 0.
                price = double.Parse(priceDes);
            }
            catch (Exception)
            {
                Debug.LogError("获取价格错误2--->ID:" + ID + " --->" + priceDes);
            }

            int buyNum = IAPManager.Instance.GetBuyNumByID(ID);
            // While LuckyDoubleBuyTime is above zero the reported amount is raised: product 1 gets
            // half again, so 100 becomes 150 (integer division, so 15 becomes 22), while other
            // products are doubled, so 100 becomes 200.
            if (GameDataManager.LuckyDoubleBuyTime > 0)
            {
                if (ID == 1)
                {
                    buyNum = buyNum / 2 + buyNum;
                }
                else
                {
                    buyNum = buyNum + buyNum;
                }
            }

            //第一次购买++
            if (!GameDataManager.GetSettingData("FirstBuy" + iapItem.ID, false) && ID == 1)
            {
                // For product 1 only, when the setting FirstBuy plus the item ID is still false,
                // CN_FirstBuyGiveNum is added; with 150 and a bonus of 50 the request reports 200.
                buyNum += iapItem.CN_FirstBuyGiveNum;
            }


            // The item's CN_Describe text names the charge in analytics, not the numeric ID.
            string itemId = iapItem.CN_Describe;
            TDGAVirtualCurrency.OnChargeRequest(nowBuyOrderId, itemId, price, "CNY", buyNum, currencyType);
        }

        /// <summary>
        /// 充值成功
        /// </summary>
        /// <param name="nowBuyOrderId"></param>
        public static void OnChargeSuccess(string nowBuyOrderId, int ProductId)
        {
            // Closes the order opened by OnChargeRequest; only the order id is sent, since amount
            // and price went with the request.
            TDGAVirtualCurrency.OnChargeSuccess(nowBuyOrderId);
            CheckGoldNum();

        }

        /// <summary>
        /// 查询金币数
        /// </summary>
        public static void CheckGoldNum()
        {
        }

        /// <summary>
        /// Sends an event named after the given text with one parameter of the same name set to 1,
        /// so each name is counted as its own event.
        /// </summary>
        public static void DownEvent(string name)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add(name, 1);
            TalkingDataGA.OnEvent(name, dictionary);
        }

        /// <summary>
        /// All lottery results share the "抽奖" event, with the given name as its parameter value.
        /// </summary>
        public static void LuckyEvent(string name)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("抽奖", name);
            TalkingDataGA.OnEvent("抽奖", dictionary);
        }

        /// <summary>
        /// Reports itemNumber units of item paid for in virtual currency, then calls CheckGoldNum.
        /// </summary>
        public static void OnPurchase(string item, int itemNumber, int priceInVirtualCurrency)
        {
            TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
            CheckGoldNum();
        }

        //使用物品
        public static void OnUse(string item, int itemNumber)
        {
            // Reports itemNumber units of item consumed, then calls CheckGoldNum like the other
            // currency-changing reports.
            TDGAItem.OnUse(item, itemNumber);
            CheckGoldNum();
        }
        /// <summary>
        /// 开始任务
        /// </summary>
        public static void OnBegin(string id)
        {
            // Like OnCompleted, a start is reported twice: to TDGAMission with the bare id, and as a
            // "关卡任务" custom event with a "开始任务:" prefix.
            Debug.Log("开始任务:" + id);
            TDGAMission.OnBegin(id);
            MissionEvent("开始任务:" + id);
        }

        /// <summary>
        /// 完成任务
        /// </summary>
        public static void OnCompleted(string id)
        {
            Debug.Log("结束任务:" + id);
            // Completion is reported twice: to TDGAMission with the bare id, and as a "关卡任务"
            // custom event with a "结束任务:" prefix.
            TDGAMission.OnCompleted(id);
            MissionEvent("结束任务:" + id);
        }

        /// <summary>
        /// 关卡任务统计
        /// </summary>
        public static void MissionEvent(string str)
        {
            // Every mission step goes into one "关卡任务" event whose single parameter holds the
            // prefixed text, so the begins and completions of all missions are values of that one
            // parameter.
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("关卡任务", str);
            TalkingDataGA.OnEvent("关卡任务", dictionary);
        }

        //设置玩家等级
        public static void SetUserLevel(int level)
        {
        }

        /// <summary>
        /// Maps a progress key reported on a given day to mission ids 1 to 80: day picks the block
        /// and key picks the step. Keys not listed and days outside 0 to 7 send nothing. One key
        /// can begin several missions, or complete one and begin the next. The same key, such as
        /// "OpenLight" or "Room5", stands for different missions on different days.
        /// </summary>
        public static void SetHXPoint(string key, int day)
        {
            //开始
            if (day == 0)
            {
                // Day 0 is mission 1 alone, begun by "ShowGuide" and completed by "CloseGuide".
                if (key == "ShowGuide")
                {
                    OnBegin("1");
                }
                else if (key == "CloseGuide")
                {
                    OnCompleted("1");
                }
            }
            else if (day == 1)
            {
                // Day 1 covers missions 2 to 10; on this day "OpenLight" begins mission 2.
                if (key == "OpenLight")
                {
                    OnBegin("2");
                }
                else if (key == "OpenBedRoomDoor")
                {
                    OnCompleted("2");
                }
                else if (key == "SayChat1035")
                {
                    // One dialogue key opens three missions at once, which then complete
                    // independently as their own keys arrive.
                    OnBegin("3");//    展示灯泡 任务3
                    OnBegin("4");//    展示电话 任务4
                    OnBegin("5");//    展示吹干苍蝇 任务5
                }
                else if (key == "M2_获得苍蝇")
                {
                    OnCompleted("3");
                }
                else if (key == "M2_PhoneWifi")
                {
                    OnCompleted("4");
                }
                else if (key == "M2work苍蝇")
                {
                    OnCompleted("5");
                    // Completing mission 5 begins mission 6, whose completion key is "D1_Room3".
                    OnBegin("6");//  进入走廊 任务6
                }
                else if (key == "D1_Room3")
                {
                    OnCompleted("6");
                }
                else if (key == "SayChat1043")
                {
                    OnBegin("7");//  展示炖苍蝇  任务7
                    OnBegin("8");//  展示烤苍蝇  任务8
                    OnBegin("9");//  展示蒸苍蝇  任务9
                }
                else if (key == "获得顿苍蝇")
                {
                    OnCompleted("7");
                }
                else if (key == "完成烤苍蝇")
                {
                    OnCompleted("8");
                }
                else if (key == "获得蒸苍蝇")
                {
                    OnCompleted("9");
                }
                else if (key == "使用食物")
                {
                    // Mission 10 is begun and completed by the same key, so both reports go out
                    // together, with the begin sent first.
                    OnBegin("10");//  使用钥匙10  
                    OnCompleted("10");//使用钥匙10
                }
            }
            else if (day == 2)
            {
                // Day 2 covers missions 11 to 18; here "OpenLight" begins 11 and 12 instead of 2.
                if (key == "OpenLight")
                {
                    OnBegin("11");//  使用钥匙打开门 11
                    OnBegin("12");//  安装机械臂下半部门    
                }
                else if (key == "M3UseKeyOpenDoor")
                {
                    OnCompleted("11");
                }
                else if (key == "LockDoor下")
                {
                    OnCompleted("12");
                }
                else if (key == "M2_Room3")
                {
                    // Mission 13 begins with the key "M2_Room3", and its completion begins 14 and
                    // 15 side by side.
                    OnBegin("13");
                }
                else if (key == "Room3LeftRoom")
                {
                    OnCompleted("13");
                    OnBegin("14");
                    OnBegin("15");
                }
                else if (key == "M3GetGear2")
                {
                    OnCompleted("14");
                }
                else if (key == "Get_饲料")
                {
                    OnCompleted("15");
                    OnBegin("16");
                }
                else if (key == "M3GetLiquorCup")
                {
                    OnCompleted("16");
                    OnBegin("17");
                }
                else if (key == "M2_Room4")
                {
                    // "M2_Room4" completes 17 and begins 18, which "SayChat2063" completes.
                    OnCompleted("17");
                    OnBegin("18");
                }
                else if (key == "SayChat2063")
                {
                    OnCompleted("18");
                }
            }
            else if (day == 3)
            {
                // Day 3 covers missions 19 to 41 and has the longest chains; "OpenLight" opens 19,
                // 20 and 21 together.
                if (key == "OpenLight")
                {
                    OnBegin("19");
                    OnBegin("20");
                    OnBegin("21");
                }
                else if (key == "SetDoorKey4")
                {
                    OnCompleted("20");
                }
                else if (key == "SetDoorKey5")
                {
                    OnCompleted("21");
                }
                else if (key == "M4_上面门锁_pop")
                {
                    OnCompleted("19");
                }
                else if (key == "Room4")
                {
                    OnBegin("22");
                    OnBegin("23");
                    OnBegin("24");
                }
                else if (key == "Get徽章")
                {
                    OnCompleted("23");
                }
                else if (key == "收音机调节示意图")
                {
                    OnCompleted("24");
                }
                else if (key == "Get门把手")
                {
                    // From here each completion begins the next mission: "Get门把手" ends 22 and
                    // starts 25, whose end starts 26 and 27, and those lead on to 28 and 30.
                    OnCompleted("22");
                    OnBegin("25");
                }
                else if (key == "老虎机安装门把手")
                {
                    OnCompleted("25");
                    OnBegin("26");
                    OnBegin("27");
                }
                else if (key == "获得铜钱")
                {
                    OnCompleted("26");
                    OnBegin("28");
                }
                else if (key == "Get获得美元")
                {
                    OnCompleted("27");
                    OnBegin("30");
                }
                else if (key == "Get钥匙")
                {
                    OnCompleted("28");
                    OnBegin("29");
                }
                else if (key == "Room5")
                {
                    // On day 3 the "Room5" key completes 29 and begins 31; on day 4 the same key
                    // begins 45 and 46 instead.
                    OnCompleted("29");
                    OnBegin("31");
                }
                else if (key == "点击人物使用美元")
                {
                    OnCompleted("30");
                    OnBegin("32");
                }
                else if (key == "点击吉他")
                {
                    OnCompleted("31");
                    OnBegin("36");
                }
                else if (key == "M3ECGLock")
                {
                    OnCompleted("32");
                    OnBegin("33");
                    OnBegin("34");
                }
                else if (key == "Get获得保险柜里的书")
                {
                    OnCompleted("33");
                    OnBegin("38");
                }
                else if (key == "Get火钳")
                {
                    OnCompleted("34");
                    OnBegin("35");
                }
                else if (key == "使用火钳得到照片")
                {
                    OnCompleted("35");
                    OnBegin("39");
                }
                else if (key == "录音的磁带")
                {
                    OnCompleted("36");
                    OnBegin("37");
                }
                else if (key == "HOF_D3Tape")
                {
                    // The three HOF_D3 keys close missions 37, 38 and 39, which were begun by the
                    // completions of 36, 33 and 35.
                    OnCompleted("37");
                }
                else if (key == "HOF_D3Book")
                {
                    OnCompleted("38");
                }
                else if (key == "HOF_D3Photo")
                {
                    OnCompleted("39");
                }
                else if (key == "天平放置物品")
                {
                    // Mission 40 has its own begin and end keys, and its completion opens 41, the
                    // last mission of day 3, which "使用二极管" closes.
                    OnBegin("40");
                }
                else if (key == "天平OK进入房间5")
                {
                    OnCompleted("40");
                    OnBegin("41");
                }
                else if (key == "使用二极管")
                {
                    OnCompleted("41");
                }
            }
            else if (day == 4)
            {
                // Day 4 covers missions 42 to 56, starting with "OpenLight" for 42 and a chain
                // through 43 and 44.
                if (key == "OpenLight")
                {
                    OnBegin("42");
                }
                else if (key == "M5_Plug")
                {
                    OnCompleted("42");
                    OnBegin("43");
                }
                else if (key == "M5OpenMKMLib")
                {
                    OnCompleted("43");
                    OnBegin("44");
                }
                else if (key == "OpenDoor")
                {
                    OnCompleted("44");
                }
                else if (key == "Room5")
                {
                    OnBegin("45");
                    OnBegin("46");
                }
                else if (key == "光敏二极管")
                {
                    OnCompleted("45");
                    OnBegin("47");
                }
                else if (key == "Get齿轮3")
                {
                    OnCompleted("46");
                }
                else if (key == "使用二极管")
                {
                    // On day 4 "使用二极管" completes 47 and begins 48, while on day 3 the same key
                    // completes 41.
                    OnCompleted("47");
                    OnBegin("48");
                }
                else if (key == "Get扳手")
                {
                    OnCompleted("48");
                    OnBegin("49");
                }
                else if (key == "Get齿轮2")
                {
                    OnCompleted("49");
                }
                else if (key == "Room2")
                {
                    OnBegin("50");
                }
                else if (key == "获得菜刀")
                {
                    OnCompleted("50");
                    OnBegin("51");
                }
                else if (key == "拾取炉子")
                {
                    OnCompleted("51");
                    OnBegin("52");
                }
                else if (key == "获得煤炭")
                {
                    OnCompleted("52");
                    OnBegin("53");
                }
                else if (key == "SetCoal")
                {
                    OnCompleted("53");
                    OnBegin("54");
                }
                else if (key == "Combine_HOF_D4Key")
                {
                    // Here mission 55 is begun before 54 is completed, the reverse of the
                    // complete-then-begin order used elsewhere.
                    OnBegin("55");
                    OnCompleted("54");
                }
                else if (key == "Get齿轮")
                {
                    OnCompleted("55");
                }
                else if (key == "齿轮安装完成")
                {
                    OnBegin("56");
                }
                else if (key == "获得核心驱动")
                {
                    OnCompleted("56");
                }
            }
            else if (day == 5)
            {
                // Day 5 covers missions 57 to 64; "OpenLight" begins 57, and the Magnet2 combine
                // key chains into 58.
                if (key == "OpenLight")
                {
                    OnBegin("57");
                }
                else if (key == "Combine_HOF_RoomItem_Magnet2")
                {
                    OnCompleted("57");
                    OnBegin("58");
                }
                else if (key == "M6Maze")
                {
                    OnCompleted("58");
                }
                else if (key == "Room6")
                {
                    // Entering "Room6" begins five missions at once, 59 to 63, each closed by its
                    // own key.
                    OnBegin("59");
                    OnBegin("60");
                    OnBegin("61");
                    OnBegin("62");
                    OnBegin("63");
                }
                else if (key == "得到钥匙")
                {
                    OnCompleted("59");
                }
                else if (key == "Get金线")
                {
                    OnCompleted("60");
                }
                else if (key == "取下羊皮")
                {
                    OnCompleted("61");
                }
                else if (key == "Get装酒")
                {
                    OnCompleted("62");
                }
                else if (key == "Get拿取灯泡")
                {
                    OnCompleted("63");
                }
                else if (key == "OkSayChat4022")
                {
                    OnBegin("64");
                }
                else if (key == "Room7")
                {
                    // The "Room7" key completes 64 on day 5 but begins 67 on day 6.
                    OnCompleted("64");
                }
            }
            else if (day == 6)
            {
                // Day 6 covers missions 65 to 74; mission 71 runs apart from the chain, from
                // "PhoneLock" to "PrintLock".
                if (key == "OpenLight")
                {
                    OnBegin("65");
                    OnBegin("66");
                }
                else if (key == "M7横向机关")
                {
                    OnCompleted("65");
                }
                else if (key == "M7UseDoorKey8")
                {
                    OnCompleted("66");
                }
                else if (key == "Room7")
                {
                    OnBegin("67");
                }
                else if (key == "使用小螺丝")
                {
                    OnCompleted("67");
                    OnBegin("68");
                }
                else if (key == "SetD6Hammer")
                {
                    OnCompleted("68");
                    OnBegin("69");
                }
                else if (key == "拿遥控器")
                {
                    OnCompleted("69");
                    OnBegin("70");
                }
                else if (key == "解锁小红花")
                {
                    OnCompleted("70");
                    // Completing 70 jumps to mission 72, since 71 belongs to the separate
                    // PhoneLock and PrintLock pair.
                    OnBegin("72");
                }
                else if (key == "PhoneLock")
                {
                    OnBegin("71");
                }
                else if (key == "PrintLock")
                {
                    OnCompleted("71");
                }
                else if (key == "Get获得陶土")
                {
                    OnCompleted("72");
                    OnBegin("73");
                }
                else if (key == "打印好了的陶罐")
                {
                    OnCompleted("73");
                    OnBegin("74");
                }
                else if (key == "GetFlowers")
                {
                    OnCompleted("74");
                }
            }
            else if (day == 7)
            {
                // Day 7 covers missions 75 to 80; the key "门上密码锁" completes 76 and opens 77 to 80
                // together.
                if (key == "OpenLight")
                {
                    OnBegin("75");
                }
                else if (key == "BedRoomOpen")
                {
                    OnCompleted("75");
                }
                else if (key == "Room8")
                {
                    OnBegin("76");
                }
                else if (key == "门上密码锁")
                {
                    OnCompleted("76");
                    OnBegin("77");
                    OnBegin("78");
                    OnBegin("79");
                    OnBegin("80");
                }
                else if (key == "Get机械手臂")
                {
                    OnCompleted("77");
                }
                else if (key == "Get右手臂")
                {
                    OnCompleted("78");
                }
                else if (key == "Get绿色血液")
                {
                    OnCompleted("79");
                }
                else if (key == "HandBloodPutOK")
                {
                    OnCompleted("80");
                }
            }
        }

    }
}
