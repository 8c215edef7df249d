/*
 * One product of the coin store, from the table Resources/Data/IAPItem.json.
 */
using System;

namespace HOF
{
    [Serializable]
    public class IAPItem
    {
        public int ID;
        public string Price;            // 价格（元），文本
        public string CN_Describe;      // 商品描述
        public int CN_FirstBuyGiveNum;  // 首次购买赠送金币
        public int BuyNum;              // 购买得到的金币
    }
}
