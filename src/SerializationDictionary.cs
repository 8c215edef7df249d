/*
 * A dictionary in the form JsonUtility can write and read: two parallel lists of keys and values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HOF
{
    [Serializable]
    public class SerializationDictionary<TKey, TValue>
    {
        [SerializeField]
        List<TKey> keys = new List<TKey>();
        [SerializeField]
        List<TValue> values = new List<TValue>();

        public SerializationDictionary()
        {
        }

        public SerializationDictionary(Dictionary<TKey, TValue> dic)
        {
            keys = new List<TKey>(dic.Keys);
            values = new List<TValue>(dic.Values);
        }

        public Dictionary<TKey, TValue> ToDictionary()
        {
            var dic = new Dictionary<TKey, TValue>();
            for (int i = 0; i < keys.Count; i++)
            {
                dic[keys[i]] = values[i];
            }
            return dic;
        }
    }
}
