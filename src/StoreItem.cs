/*
 * One product of the store: shows its coins, its price, the first-purchase mark (until that
 * product is bought once) and the offer mark (while the double offer runs). Its buy button goes
 * through the analytics purchase and answers OnBuyCallBack with the product.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace HOF
{
    public class StoreItem : MonoBehaviour
    {
        public int m_ID;                    // 商品 ID
        public Text m_NumText;              // 金币数
        public Text m_PriceText;            // 价格
        public GameObject m_FirstBuyGo;     // 首充标记
        public GameObject m_OfferGo;        // 限时双倍标记

        public Action<bool, IAPItem> OnBuyCallBack;

        public void Open()
        {
            m_NumText.text = IAPManager.Instance.GetBuyNumByID(m_ID).ToString();

            IAPItem item = IAPManager.Instance.GetIAPItemByID(m_ID);
            m_PriceText.text = item != null ? item.Price : "";

            m_FirstBuyGo.SetActive(!GameDataManager.GetSettingData("FirstBuy" + m_ID, false));
            m_OfferGo.SetActive(GameDataManager.LuckyDoubleBuyTime > 0);
        }

        public void Btn_Buy()
        {
            SoundManager.PlayClickEffect();
            GameAnalysis.IAPBuyProduct_Analysis(m_ID, (ok, id) =>
            {
                OnBuyCallBack?.Invoke(ok, IAPManager.Instance.GetIAPItemByID(m_ID));
            });
        }
    }
}
