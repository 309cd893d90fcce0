/*
 * Extension method that adds a key only when it is absent.
 */
using System.Collections.Generic;

namespace RMS.Utility
{
    public static class SafeDictionary
    {
        public static bool AddSafe<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey k, TValue v)
        {
            // Locks the dictionary instance, so it only serializes callers that also lock it;
            // returns true when added, false when the key exists.
            lock (dict)
            {
                if (!dict.ContainsKey(k))
                {
                    dict.Add(k, v);
                    return true;
                }
            }

            return false;
        }
    }
}
