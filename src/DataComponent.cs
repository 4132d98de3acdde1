/*
 * A string-keyed value bag attached to a Unity object.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataComponent : MonoBehaviour
{
	public Dictionary<string, object> Data = new Dictionary<string, object>();

	public object this[string key]
	{
		get
		{
			return Data[key];
		}
		set
		{
			Data[key] = value;
		}
	}

	public T Get<T>(string key, T defaultValue)
	{
		T result = (T)Data[key];
		// A stored 0 or null also returns defaultValue, and a missing key throws.
		if (EqualityComparer<T>.Default.Equals(result, default(T)))
		{
			return defaultValue;
		}
		return result;
	}
}
