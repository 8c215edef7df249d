/*
 * Stores typed game progress as text in GameDataManager and reads it back with defaults. Numbers
 * are written with ToString and flags as "1" or "0". Each getter parses the text and falls back to
 * the caller's default when the stored text is empty or does not parse. The properties bind fixed
 * keys to these helpers, and one of those keys is suffixed by the current LastMission.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace HOF
{
    public class DataMgr : MonoBehaviour
    {
        public static int MissionIndex = 0;

        public static void SaveDo(string Key)
        {
            // Marks a key as done; IsDo reads the stored "1" back as true.
            SaveDo(Key, "1");
        }

        public static void SaveDo(string Key, string Value)
        {
            GameDataManager.SaveData(Key, Value);
        }

        public static void SaveInt(string Key, int Value)
        {
            GameDataManager.SaveData(Key, Value.ToString());
        }

        public static void SaveString(string Key, string Value)
        {
            GameDataManager.SaveData(Key, Value);
        }

        public static void SaveBool(string Key, bool Value)
        {
            // Stored as "1" or "0", the form that IsDo and GetBool read.
            string StoreValue = Value ? "1" : "0";
            GameDataManager.SaveData(Key, StoreValue);
        }

        public static void SaveFloat(string Key, float Value)
        {
            GameDataManager.SaveData(Key, Value.ToString());
        }

        public static void SaveLong(string Key, long Value)
        {
            GameDataManager.SaveData(Key, Value.ToString());
        }

        public static string ExitSceneName
        {
            get
            {
                // The key carries GameDataManager.LastMission, so each mission keeps its own exit
                // scene; if LastMission is 3 the key is ExitSceneName3.
                return GetString("ExitSceneName" + GameDataManager.LastMission, "");
            }
            set
            {
                SaveString("ExitSceneName" + GameDataManager.LastMission, value);
            }
        }

        public static int BedRoomPosY
        {
            get
            {
                return GetInt("BedRoomPosY", 0);
            }
            set
            {
                SaveInt("BedRoomPosY", value);
            }
        }


        public static int CorridorPosY
        {
            get
            {
                return GetInt("CorridorPosY", 0);
            }
            set
            {
                SaveInt("CorridorPosY", value);
            }
        }


        public static bool IsDo(string Key)
        {
            // A key counts as done only when its text parses to an integer above zero: "1" gives
            // true, while "0", "-2", "yes" and a missing key give false.
            string Value = GameDataManager.GetData(Key, "");
            bool _Value = false;
            if (!string.IsNullOrEmpty(Value))
            {
                int _IntValue = 0;
                int.TryParse(Value, out _IntValue);
                _Value = _IntValue > 0;
            }

            return _Value;
        }

        public static bool HaveKey(string Key)
        {
            // Same test as IsDo, so a key that exists but holds "0" reports false.
            return IsDo(Key);
        }

        public static int GetInt(string Key, int defaultValue = 0)
        {
            string _Value = GameDataManager.GetData(Key, "");
            int Value = defaultValue;
            if (!string.IsNullOrEmpty(_Value))
            {
                // TryParse sets Value to 0 on failure, so the default is restored here; "12" gives
                // 12 and "abc" gives defaultValue.
                if (!int.TryParse(_Value, out Value))
                {
                    Value = defaultValue;
                }
            }
            return Value;
        }

        public static string GetString(string Key, string DefaultValue = "")
        {
            string _Value = GameDataManager.GetData(Key, null);
            string Value = DefaultValue;
            // DefaultValue is used only when the key was never saved; an empty stored text is
            // returned as it is.
            if (_Value != null)
            {
                Value = _Value;
            }
            return Value;
        }

        public static float GetFloat(string Key, float defaultValue = 0f)
        {
            string _Value = GameDataManager.GetData(Key, "");
            float Value = defaultValue;
            if (!string.IsNullOrEmpty(_Value))
            {
                if (!float.TryParse(_Value, out Value))
                {
                    Value = defaultValue;
                }
            }
            return Value;
        }

        public static bool GetBool(string Key, bool defaultValue = false)
        {
            string _Value = GameDataManager.GetData(Key, "");
            bool Value = defaultValue;
            if (!string.IsNullOrEmpty(_Value))
            {
                // Any non-empty text other than "0" yields true, so "1", "true" and "false" all
                // read as true; only "0" gives false.
                if (_Value == "true" || _Value != "0")
                {
                    Value = true;
                }
                else
                {
                    Value = false;
                }
            }
            return Value;
        }
    }
}
