/*
 * Shows key/value debug lines in a UI Text through one shared instance. The static Set writes
 * through that instance, and each write redraws the view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DebugText : MonoBehaviour
{
	public Text TextView;

	public bool IsEnabled;

	private Dictionary<string, object> _lines = new Dictionary<string, object>();

	public static DebugText Instance;

	public object this[string key]
	{
		get
		{
			return _lines.TryGet(key);
		}
		set
		{
			_lines.SetOrRemove(key, value);
			UpdateView();
		}
	}

	public static void Set(string key, object value)
	{
		// Before any DebugText has started, Set does nothing.
		if ((bool)Instance)
		{
			Instance[key] = value;
		}
	}

	private void Start()
	{
		// The first DebugText to start becomes the shared instance and survives scene loads. Later
		// copies destroy their own object.
		if (!Instance)
		{
			Instance = this;
			Object.DontDestroyOnLoad(base.gameObject);
		}
		else if (Instance != this)
		{
			Object.Destroy(base.gameObject);
		}
	}

	public DebugText UpdateView()
	{
		if (!IsEnabled)
		{
			TextView.gameObject.SetActive(value: false);
		}
		else
		{
			TextView.gameObject.SetActive(value: true);
			// Each entry renders as "key: value", one per line.
			TextView.text = string.Join("\n", _lines.Select((KeyValuePair<string, object> x) => $"{x.Key}: {x.Value}").ToArray());
		}
		return this;
	}
}
