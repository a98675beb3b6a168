/*
 * Adds the key with its value, or overwrites the existing value, so the call never throws on a
 * duplicate key.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Brideno
{
    public static class DictionaryExtentions
    {
        public static void Set(this Dictionary<string,double> dic, string key, double v)
        {
            if (dic.ContainsKey(key))
            {
                dic[key] = v;
            }
            else
            {
                dic.Add(key, v);
            }
        }
    }
}
