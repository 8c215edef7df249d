/*
 * A Dictionary<string, GameObject> that can be filled from a view: the keys and values lists are
 * serialized, and OnAfterDeserialize puts them in the dictionary, pair by pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HOF
{
    [Serializable]
    public class StringGameObjectDictionary : Dictionary<string, GameObject>, ISerializationCallbackReceiver
    {
        [SerializeField]
        List<string> keys = new List<string>();

        [SerializeField]
        List<GameObject> values = new List<GameObject>();

        public void OnAfterDeserialize()
        {
            Clear();
            for (int i = 0; i < keys.Count && i < values.Count; i++)
            {
                this[keys[i]] = values[i];
            }
        }
    }
}
