/*
 * Shows the coin store. Each StoreItem reports purchases back through BuyProductCall, which looks
 * up the coin amount for the product, applies the timed double offer and the first-purchase bonus,
 * and adds the result to GameDataManager.Gold. While LuckyDoubleBuyTime is positive, a
 * once-a-second countdown shows the offer banner; a purchase or a negative value ends it.
 * onCloseAction runs on the next Close and is then cleared.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Norvario.SDK;

namespace HOF
{
	public class Window_Store : WindowBase
	{

		public Text m_GoldCount;
		public RectTransform m_MaskTrans;
		public StoreItem[] m_StoreItems;
		public GameObject m_OneBuyOneObj;
		public Text m_OneBuyOneTxt;

		public Action onCloseAction;
		public override void Init(WindowName Name)
		{
			base.Init(Name);

			m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
			for (int i = 0; i < m_StoreItems.Length; i++)
			{
				// Every item reports to the same handler, which tells purchases apart by
				// IAPItem.ID.
				m_StoreItems[i].OnBuyCallBack = this.BuyProductCall;
			}
		}

		public override void Close()
		{
			base.Close();
			if (onCloseAction != null)
			{
				onCloseAction();
			}
			// Cleared after running, so a callback fires for one close only.
			onCloseAction = null;
		}

		public override void Open()
		{
			base.Open();

			for (int i = 0; i < m_StoreItems.Length; i++)
			{
				m_StoreItems[i].Open();
			}
            RefreshTotalGold();

            if (GameDataManager.LuckyDoubleBuyTime > 0)
            {
                // Cancelling first stops a reopened store from stacking a second repeating
                // countdown. The direct call fills the text at once instead of after one second.
                CancelInvoke("StartTimeDown");
                InvokeRepeating("StartTimeDown", 1.0f, 1.0f);
                StartTimeDown();
                return;
            }

            m_OneBuyOneObj.SetActive(false);
		}

		void StartTimeDown()
        {
            // A negative time means the offer is used or over: the timer stops, the banner hides
            // and the items refresh. The label shows LuckyDoubleBuyTime minus the current
            // Tools.Timestamp, so that value acts as an end time in the same units.
            if (GameDataManager.LuckyDoubleBuyTime < 0)
            {
                CancelInvoke("StartTimeDown");
                m_OneBuyOneObj.SetActive(false);
                for (int i = 0; i < m_StoreItems.Length; i++)
                {
                    m_StoreItems[i].Open();
                }
                return;
            }
            if (!m_OneBuyOneObj.activeInHierarchy)
            {
                m_OneBuyOneObj.SetActive(true);
            }
            m_OneBuyOneTxt.text = Tools.FormatTime(GameDataManager.LuckyDoubleBuyTime - (int)Tools.Timestamp());
        }

        public void RefreshTotalGold()
        {
            m_GoldCount.text = GameDataManager.Gold.ToString();
        }

        public void BuyProductCall(bool isSuccess, IAPItem item)
        {
            if (isSuccess)
            {
                GameDataManager.SaveSetting("BuyItem", "1");
                var num = IAPManager.Instance.GetBuyNumByID(item.ID);

                // A negative amount logs an error and adds nothing. An amount of zero adds nothing
                // and logs nothing.
                if (num < 0)
                {
                    Debug.LogError("------内购错误-------");
                    return;
                }
                if (num > 0)
                {
                    AdManager.IsBuyAd = true;

                    if (GameDataManager.LuckyDoubleBuyTime > 0)
                    {
                        // During the offer, product 1 gains half again using integer division (15
                        // becomes 22), and other products double (10 becomes 20). The offer is
                        // then spent for good.
                        if (item.ID == 1)
                        {
                            num += num / 2;
                        }
                        else
                        {
                            num += num;
                        }

                        GameDataManager.LuckyDoubleBuyTime = -1;
                        GameDataManager.SaveSetting("LuckyDoubleBuyTime" + item.ID, "1");

                        m_OneBuyOneObj.SetActive(false);
                    }


                    // The first purchase of any product sets its flag and refreshes the items, but
                    // only product 1 adds CN_FirstBuyGiveNum. The offer and the bonus stack:
                    // product 1 worth 100 coins, with a bonus of 20, during the offer gives 150 +
                    // 20 = 170.
                    if (!GameDataManager.GetSettingData("FirstBuy" + item.ID, false))
                    {
                        if (item.ID == 1)
                        {
                            num += item.CN_FirstBuyGiveNum;
                        }
                        GameDataManager.SaveSetting("FirstBuy" + item.ID, "1");
                        for (int i = 0; i < m_StoreItems.Length; i++)
                        {
                            m_StoreItems[i].Open();
                        }
                    }

                    GameDataManager.Gold += num;

                    Debug.Log("------购买成功-------" + num);
                    UIRoot.Instance.ShowFloatingText("购买成功");
                    RefreshTotalGold();
                }
            }
            else
            {
                Debug.LogError("购买失败!");
                UIRoot.Instance.ShowFloatingText("购买失败!");
            }
        }

        /// <summary>
        /// Linear search by m_ID; returns null when no item matches.
        /// </summary>
        StoreItem GetItemObjByID(int ID)
		{
			for (int i = 0; i < m_StoreItems.Length; i++)
			{
				if (m_StoreItems[i].m_ID == ID)
				{
					return m_StoreItems[i];
				}
			}

			return null;
		}

		public static Window_Store OpenWindow()
		{
			  return WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
		}

		public static Window_Store GetWindow()
		{
			return WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
		}

		public static void CloseWindow()
		{
			WindowManager.Instance.CloseWindow(WindowName.Window_Store, false);
		}
	}
}
