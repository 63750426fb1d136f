/*
 * Holds string parameters by key, filled from JSON text or from single key and value pairs, and
 * reads them back as strings or ints. A key already present is kept by the JSON path, and by the
 * pair path unless an overwrite is asked for. Reads of a missing key give an empty string or zero
 * instead of null.
 */
using GameCommon;
using System.Collections.Generic;
using UnityEngine;

namespace Manager
{
    public class ParamsManager : SingletonObject<ParamsManager>
    {
        private Dictionary<string, string> param_dic = new Dictionary<string, string>();

        public void Clear()
        {
            param_dic.Clear();
        }

        public void AddJson(string json)
        {
            JsonReader reader = new JsonReader(json);
            JsonReader.KeyValue pair_item = null;
            // Read hands back one pair at a time until it returns null. The first value seen for a
            // key wins, and any later duplicate is only logged.
            while ((pair_item = reader.Read()) != null)
            {
                if (!param_dic.ContainsKey(pair_item.key))
                    param_dic.Add(pair_item.key, pair_item.value);
                else
                    Debug.Log("key重复:" + pair_item.key);
            }
        }

        public void AddPair(string key, string value, bool forceInstead = false)
        {
            if (param_dic.ContainsKey(key))
            {
                // With the default false, an existing value is left as it is; only true replaces
                // it.
                if (forceInstead)
                    param_dic[key] = value;
            }
            else
            {
                param_dic.Add(key, value);
            }
        }

        public string GetValue(string key)
        {
            string value = null;
            param_dic.TryGetValue(key, out value);
            return value == null ? string.Empty : value;
        }

        public int GetValueInt(string key)
        {
            string value = null;
            param_dic.TryGetValue(key, out value);
            // A missing or empty value gives 0, while "12" gives 12; non-numeric text or a value
            // beyond int range makes int.Parse throw.
            return string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
        }

        public Dictionary<string, string> GetDictionary(){
            // This is the live dictionary, so a caller's changes alter the stored parameters.
            return param_dic;     
        }

        public bool IsNullOrEmpty(string key){
            return string.IsNullOrEmpty(GetValue(key));
        }
    }
}
