/*
 * The coin store's products, read once from Resources/Data/IAPItem.json, and the purchase of one
 * through the billing SDK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Norvario.SDK;

namespace HOF
{
    /// <summary>
    /// Looks up coin-store products and starts their purchase through one lazily created instance.
    /// The product table is parsed on first use and cached. Lookups search it by ID and give null
    /// or -1 when nothing matches. BuyProduct hands the ID to the billing SDK and reports its
    /// result together with the product.
    /// </summary>
    public class IAPManager
    {
        private static IAPManager m_Instance;

        public static IAPManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new IAPManager();
                }
                return m_Instance;
            }
        }

        // 数据表的 JSON 外层
        [Serializable]
        public class IAPTable
        {
            public List<IAPItem> Items = new List<IAPItem>();
        }

        private List<IAPItem> m_Items;

        private List<IAPItem> Items
        {
            get
            {
                if (m_Items == null)
                {
                    m_Items = JsonUtility.FromJson<IAPTable>(Resources.Load<TextAsset>("Data/IAPItem").text).Items;
                }
                return m_Items;
            }
        }

        /// <summary>
        /// 商品，没有为 null
        /// </summary>
        public IAPItem GetIAPItemByID(int ID)
        {
            // If the table repeats an ID, the first matching product is returned.
            return Items.Find(item => item.ID == ID);
        }

        /// <summary>
        /// 购买得到的金币，没有这个商品为 -1
        /// </summary>
        public int GetBuyNumByID(int ID)
        {
            var item = GetIAPItemByID(ID);
            return item == null ? -1 : item.BuyNum;
        }

        public void BuyProduct(int ID, Action<bool, IAPItem> callback)
        {
            var item = GetIAPItemByID(ID);
            // The product is looked up before paying, so the callback gets null for an unknown ID,
            // while Pay still receives that ID.
            ASCSDKInterface.Instance.Pay(ID, paid => callback?.Invoke(paid, item));
        }
    }
}
