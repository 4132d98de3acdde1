/*
 * Static helpers and extension methods for null checks, real-time waiting, short number text and
 * dictionary access.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public static class Tools
{
    public static bool IsNull(object obj)
    {
        // ReferenceEquals skips the overloaded == of UnityEngine.Object, so a destroyed object
        // that is still referenced does not count as null here.
        return object.ReferenceEquals(obj, null);
    }

    public static IEnumerator WaitForRealTime(float delay)
    {
        while (true)
        {
            // Uses real time, so the wait still ends while Time.timeScale is 0.
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            break;
        }
    }

    public static string ToShortString(this int value, int maxValue = 1000)
    {
        var current = value;
        var postfix = string.Empty;

        while (current >= maxValue)
        {
            // Integer division: 1,500,000 becomes 1500 and then 1, giving 1kk, and 1,999 gives 1k.
            current = current / 1000;
            postfix += "k";
        }

        return string.Format($"{current}{postfix}");
    }

    public static TValue TryGet<TKey, TValue>(this Dictionary<TKey, TValue> origin, TKey key, TValue defaultValue = default(TValue))
    {
        if (origin.TryGetValue(key, out TValue result))
            return result;

        return defaultValue;
    }

    public static Dictionary<TKey, TValue> SetOrRemove<TKey, TValue>(this Dictionary<TKey, TValue> origin, TKey key, TValue value)
    {
        if (origin == null)
            throw new ArgumentException("origin can't be null");

        // A null value for an absent key falls to the else branch and adds the key with null.
        if (value == null && origin.ContainsKey(key))
            {
            origin.Remove(key);
        }
        else
        {
            origin[key] = value;
        }

        return origin;
    }
}
