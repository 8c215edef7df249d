// Stand-in for the publisher's SDK helpers: P_SDK.Tools (channel, random strings) and
// Norvario.SDK.Tools (time stamps and time text).
using System;
using System.Security.Cryptography;

namespace P_SDK
{
    public static class Tools
    {
        // The channel comes from the environment variable CHANNEL_ID; 0 when unset or not a number.
        public static int GetChannelID()
        {
            int id;
            return int.TryParse(Environment.GetEnvironmentVariable("CHANNEL_ID"), out id) ? id : 0;
        }

        public static string GetChannelStr() { return GetChannelID().ToString(); }

        // Random letters and digits.
        public static string RandomString(int length, bool withNumbers)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var buf = new char[Math.Max(0, length)];
            for (int i = 0; i < buf.Length; i++) buf[i] = chars[RandomNumberGenerator.GetInt32(chars.Length)];
            return new string(buf);
        }
    }
}

namespace Norvario.SDK
{
    public static class Tools
    {
        // Now, in Unix seconds.
        public static long Timestamp() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

        // "hh:mm:ss"; a negative time gives "00:00:00".
        public static string FormatTime(int seconds)
        {
            if (seconds < 0) seconds = 0;
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
    }
}
