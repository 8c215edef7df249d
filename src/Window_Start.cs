/*
 * Runs the title screen. It starts or resumes the mission stored in GameDataManager.LastMission,
 * offers a restart once every mission is done, opens the store, settings and review windows, and
 * redeems gift codes through an SDK callback. Several destructive helpers wipe save files and
 * settings at different scopes, from a single mission up to the whole persistent data folder. A
 * hidden tap counter unlocks a debug panel, whose level field feeds Btn_StartDebugGame. Starting a
 * mission fades to black, swaps this window for the common and bag windows, then opens the mission
 * and fades back in.
 */
using UnityEngine.UI;
using UnityEngine;
using Norvario.SDK;
namespace HOF
{
	public class Window_Start : WindowBase
	{
		public Image m_MoreGameTrigger;

		public Text m_VersionTxt;

		/// <summary>
		/// The mission that DeleteSave clears. Init takes it from LastMission unless that is -1, in
		/// which case it stays 0.
		/// </summary>
		int m_SelectIndex;
		int m_NowLanguage;
		public GameObject m_Center;


		public GameObject m_LeftObj;
		public GameObject m_DebugGo;

		/// <summary>
		/// Counts taps for OnClickDebug. This class never resets it, so the debug panel stays
		/// reachable once unlocked.
		/// </summary>
		int TouchCount;

        public InputField m_InputFieldLv;

		public override void Init(WindowName Name)
		{
			base.Init(Name);

			if (GameDataManager.LastMission != -1)
			{
                m_SelectIndex = GameDataManager.LastMission;
			}

			m_VersionTxt.text = Application.version;
		}

		public override void Open()
		{
			base.Open();
			// Entering the title screen always leaves review mode.
			GameDataManager.IsReview = false;
			
			RefreshLanguage();
           
            m_LeftObj.SetActive(false);
            // Background music starts one second after the window opens.
            DelayStart(1.0f, () => 
            {
                SoundManager.Instance.PlayBGM(SoundName.bgm1, true);
            });
		}

        public void RefreshLanguage()
        {
			if (m_NowLanguage == GameDataManager.Language)
            {
				return;
            }
			m_NowLanguage = GameDataManager.Language;
        }

		/// <summary>
		/// Clears only the mission chosen at Init, then points the player back to mission 0.
		/// </summary>
		public void DeleteSave()
		{
			GameDataManager.ClearMissionDatas(m_SelectIndex);
			MissionManager.Instance.ClearAll();
			GameDataManager.LastMission = 0;
		}

		public void Btn_Like()
		{
			SoundManager.PlayClickEffect();
			Application.OpenURL(AppConst.LikeUrl);
		}

		public void Btn_MoreGame()
		{
			SoundManager.PlayClickEffect();
			AppConst.OpenMoreGame();
		}

		public void Btn_Store()
		{
			SoundManager.PlayClickEffect();
			WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
		}

		public void Btn_SettingClick()
		{
			SoundManager.PlayClickEffect();
			var win = WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
            // Settings opened from the title screen hide the in-mission home, day and room
            // controls.
            win.SetHome();
		}

        public void Btn_LvReview()
        {
            SoundManager.PlayClickEffect();
			WindowManager.Instance.OpenWindow<Window_Review>(WindowName.Window_Review);
        }

		public void Btn_Restore()
		{
			SoundManager.PlayClickEffect();
		}

		public void Btn_StartGame()
		{
            SoundManager.PlayClickEffect();
            // A LastMission at or past the number of MissionName entries means every mission is
            // finished. For example, with 8 names a value of 8 opens the restart-or-review dialog
            // instead of a mission.
            if (GameDataManager.LastMission >= System.Enum.GetNames(typeof(MissionName)).Length)
            {
                var win = Window_CW.OpenWindow();
                win.IsClickMaskClose = false;
                win.OpenCWYesNo();
                win.m_CWTitleText.text = "提示";
                win.m_CWContent.text = "游戏已通关,是否清除存档重新开始?";
                win.m_CWYesText.text = "重新开始";
                win.m_CWNoText.text = "章节回顾";
                // Yes wipes all data, sets LastMission to 0 and calls this method again, which
                // then takes the start branch. No opens the review window.
                win.m_YesCallback = () =>
                {
                    Btn_ClearAll();
                    GameDataManager.LastMission = 0;
                    Btn_StartGame();
                };
                win.m_CancelCallback = () =>
                {
                    Btn_LvReview();
                };
            }
            else
            {
                // Mission data is loaded and the enum value captured before the fade, so the
                // callback opens the mission chosen now.
                GameDataManager.GetMissionDatas(GameDataManager.LastMission);
                var mn = (MissionName)GameDataManager.LastMission;

                // Windows are swapped while the screen is black. The common and bag windows open
                // before the mission itself.
                UIRoot.Instance.ShowBlack(1.0f, () =>
                {
                    CloseWindow();
                    Window_Common.OpenWindow();
                    Window_Bag.OpenWindow();
                    MissionManager.Instance.OpenMission(mn);
                    UIRoot.Instance.HideBlackEx(1.0f, null);
                });
            }
		}

       

		public void OnClickDebug()
		{
			TouchCount++;
			// The debug panel appears on the 101st tap and again on every tap after that.
			if (TouchCount > 100)
			{
				m_DebugGo.SetActive(true);
				GameDataManager.IsDebug = true;
			}
		}

		public void Btn_DeleteMissionInfo()
		{
            SoundManager.Instance.PlayEffect(SoundName.button);
			var win = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
			win.ShowDeleteSave(this);
		}

		public void addGlobal()
		{
			GameDataManager.Gold += 10;
		}

		public void Btn_DeleteInfos()
		{
			// The sound preference is kept across the wipe and written back after the settings
			// dictionary is cleared.
			var isSound = GameDataManager.IsOpenSound;
			FileManager.DeleteFile("Setting");
			var missions = System.Enum.GetValues(typeof(MissionName));

			// Enum values are read as ints, so each mission number is cleared whatever its
			// position in the enum.
			foreach (int item in missions)
			{
				GameDataManager.ClearMissionDatas(item);
			}

			GameDataManager.m_SettingDic.Clear();
			MissionManager.Instance.ClearAll();

			// Mission0 is the only setting written back after the clear.
			GameDataManager.SaveSetting("Mission0", "1");
			GameDataManager.IsOpenSound = isSound;
			GameDataManager.LastMission = 0;

            GameDataManager.ClearMissionDatas(4);
            MissionManager.Instance.ClearAll();

        }

       
        public void Btn_NextMission()
		{
			var index = GameDataManager.LastMission + 1;
			FileManager.DeleteFile("1_Mission");
			GameDataManager.LastMission = index;
			Btn_StartGame();
		}

        public void Btn_BackMission()
        {
            var index = GameDataManager.LastMission - 1;
            FileManager.DeleteFile("1_Mission");
            GameDataManager.LastMission = index;
            Btn_StartGame();
        }

        public void Btn_OpenGift()
        {
            // The callback is set before the request so that the SDK's reply reaches
            // OnGetGiftInfo.
            ASCSDKInterface.Instance.OnGetGiftInfo = new ASCSDKInterface.GetGiftInfo(OnGetGiftInfo);
            //礼包批次
            ASCSDKInterface.Instance.ExchangeGift("0");
        }
        /// <summary>
        /// 领取礼品回调
        /// </summary>
        /// <param name="propNumber">金币数量</param>
        /// <param name="msg">错误信息</param>
        /// <param name="type">Unlock解锁关卡 Gift金币补充包</param>
        void OnGetGiftInfo(int propNumber, string msg, string type)
        {
			Debug.Log("propNumber:" + propNumber + " msg:" + msg + " type:" + type);
			// A positive amount always adds gold; types other than Gift also record the BuyItem
			// flag. After that, Unlock always records BuyItem and shows its own message only when
			// no gold came with it, while any other type with no gold reports failure. For
			// example, (50, Gift) adds 50 gold, (0, Unlock) shows the unlock message, and (0,
			// Gift) shows failure.
			if (propNumber > 0 && type == "Gift")
			{
				GameDataManager.Gold += propNumber;
				UIRoot.Instance.ShowFloatingText("兑换成功！获得" + propNumber + "个金币！");
			}
			else if (propNumber > 0)
			{
				GameDataManager.Gold += propNumber;
                UIRoot.Instance.ShowFloatingText("兑换成功！获得" + propNumber + "个金币！");
                GameDataManager.SaveSetting("BuyItem", "1");
			}


			if (type == "Unlock")
			{
                GameDataManager.SaveSetting("BuyItem", "1");
				if (propNumber <= 0)
				{
					UIRoot.Instance.ShowFloatingText("解锁关卡成功");
				}
			}
            else
            {
                if (propNumber <= 0)
                {
                    UIRoot.Instance.ShowFloatingText("兑换失败！");
                }
            }



        }




		public static Window_Start OpenWindow()
		{
			return WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
		}

		public static void CloseWindow()
		{
			WindowManager.Instance.CloseWindow(WindowName.Window_Start, false);
		}

        public void Btn_StartDebugGame()
        {
            var str = m_InputFieldLv.text;
            if (!string.IsNullOrEmpty(str))
            {
				int level = 0;
				// Text that doesn't parse leaves level at 0, so mission 0 starts. Negative numbers are
				// ignored, and a number past the last mission leads to the restart dialog.
				int.TryParse(str,out level);
                if (level >= 0)
                {
                    GameDataManager.LastMission = level;
                    Btn_StartGame();
                }
            }
        }

        public void Btn_ClearData(int index)
		{
			// Removes one mission's save and bag files and its tips. Clearing mission 0 also
			// resets IsGuideOK.
			FileManager.DeleteFile("HOF_1_Mission" + index);
			FileManager.DeleteFile("HOF_1_Mission" + index + "_Bag");
			TipManager.Instance.ClearDataByMission(index);

            WindowManager.Instance.CloseWindow(WindowName.Window_Bag, true);

			if (index == 0)
            {
				GameDataManager.IsGuideOK = false;

			}
        }

		public void Btn_ClearAll()
        {
			// Mission files 0 through 7 are removed one by one before the whole persistent data
			// folder is deleted.
			for (int i = 0; i < 8; i++)
            {
				FileManager.DeleteFile("HOF_1_Mission" + i);
				FileManager.DeleteFile("HOF_1_Mission" + i + "_Bag");
			}
			FileManager.DeleteFile("HOF_Setting");
			FileManager.DeleteFile("SaveAchievement");

			WindowManager.Instance.CloseWindow(WindowName.Window_Bag, true);

			FileManager.DeleteDirectory(Application.persistentDataPath);

			GameDataManager.ClearData();
            AchievementMgr.Instance.Clear();

            // After ClearData, the player restarts with 5 gold and language 1.
            GameDataManager.Gold = 5;
            GameDataManager.Language = 1;
        }
	}
}
