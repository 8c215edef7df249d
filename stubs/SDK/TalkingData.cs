// Stand-in for the TalkingData analytics SDK (global namespace, as the SDK is).
// Nothing is sent: each call is written as one line "Class.Method(args)" to the console and kept in
// TalkingDataGA.Calls, so tests can read what the game reported.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public static class TalkingDataGA
{
    public static List<string> Calls = new List<string>();
    static string s_DeviceId;

    public static void OnStart(string appId, string channelId) { Log("TalkingDataGA.OnStart", appId, channelId); }

    // A stable id for this machine.
    public static string GetDeviceId()
    {
        // The id is the first 8 bytes of a SHA-256 of the machine name, written as 16 hex digits
        // and kept for the process; the real SDK reports an id for the device instead.
        if (s_DeviceId == null)
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName ?? "device"));
            s_DeviceId = Convert.ToHexString(hash, 0, 8);
        }
        Log("TalkingDataGA.GetDeviceId");
        return s_DeviceId;
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters) { Log("TalkingDataGA.OnEvent", actionId, parameters); }

    internal static void Log(string method, params object[] args)
    {
        string line = method + "(" + string.Join(", ", args.Select(Format)) + ")";
        Calls.Add(line);
        Console.WriteLine(line);
    }

    static string Format(object o)
    {
        if (o == null) return "null";
        if (o is string s) return s;
        if (o is IDictionary d)
        {
            var parts = new List<string>();
            foreach (DictionaryEntry e in d) parts.Add(Format(e.Key) + "=" + Format(e.Value));
            return "{" + string.Join(", ", parts) + "}";
        }
        return ((IFormattable)o).ToString(null, CultureInfo.InvariantCulture);
    }
}

public enum AccountType { ANONYMOUS }

public class TDGAAccount
{
    TDGAAccount() { }

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Log("TDGAAccount.SetAccount", accountId);
        return new TDGAAccount();
    }

    public void SetAccountType(AccountType type) { TalkingDataGA.Log("TDGAAccount.SetAccountType", type); }
    public void SetGameServer(string gameServer) { TalkingDataGA.Log("TDGAAccount.SetGameServer", gameServer); }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType,
        double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Log("TDGAVirtualCurrency.OnChargeRequest", orderId, iapId, currencyAmount, currencyType,
            virtualCurrencyAmount, paymentType);
    }

    public static void OnChargeSuccess(string orderId) { TalkingDataGA.Log("TDGAVirtualCurrency.OnChargeSuccess", orderId); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TalkingDataGA.Log("TDGAItem.OnPurchase", item, itemNumber, priceInVirtualCurrency);
    }

    public static void OnUse(string item, int itemNumber) { TalkingDataGA.Log("TDGAItem.OnUse", item, itemNumber); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { TalkingDataGA.Log("TDGAMission.OnBegin", missionId); }
    public static void OnCompleted(string missionId) { TalkingDataGA.Log("TDGAMission.OnCompleted", missionId); }
}
