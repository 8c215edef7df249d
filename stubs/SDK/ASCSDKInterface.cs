// Stand-in for the publisher's SDK gift-code and billing service (Norvario.SDK.ASCSDKInterface).
// Gift codes are read from the console and looked up in a small table of coin codes (type "Gift");
// billing answers unpaid unless a test sets it to pay.
using System;
using System.Collections.Generic;

namespace Norvario.SDK
{
    public class ASCSDKInterface
    {
        public static readonly ASCSDKInterface Instance = new ASCSDKInterface();

        public delegate void GetGiftInfo(int propNumber, string msg, string type);
        public GetGiftInfo OnGetGiftInfo;

        static readonly Dictionary<string, int> s_GiftCodes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "HOF2020", 50 },
            { "HOFGOLD", 100 },
            { "WELCOME", 20 },
        };

        bool m_TestPayResult;

        // Asks for the code on the console and answers through OnGetGiftInfo: coins and "Gift", or 0
        // and "invalid code".
        public void ExchangeGift(string batch)
        {
            Console.WriteLine("Gift code:");
            string code = (Console.ReadLine() ?? "").Trim();
            int coins;
            if (code.Length > 0 && s_GiftCodes.TryGetValue(code, out coins))
                OnGetGiftInfo?.Invoke(coins, "", "Gift");
            else
                OnGetGiftInfo?.Invoke(0, "invalid code", "Gift");
        }

        // Billing: answers false (unpaid) unless a test called SetTestPayResult(true).
        public void Pay(int productId, Action<bool> onResult)
        {
            Console.WriteLine("Pay(" + productId + "): " + (m_TestPayResult ? "paid" : "unpaid"));
            onResult?.Invoke(m_TestPayResult);
        }

        public void SetTestPayResult(bool paid) { m_TestPayResult = paid; }
    }
}
