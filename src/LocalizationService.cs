/*
 * Looks up localized strings in JSON tables under Resources, loading each table on first use and
 * caching it until Reset; Russian lookups fall back to the default table.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

public static class LocalizationService
{
	static Dictionary<string, string> StringsDefault = null;
	static Dictionary<string, string> StringsRu;

	public static void Reset()
	{
		StringsDefault = null;
		StringsRu = null;
	}

	/// <summary>
	/// Expects Resources/Localization/&lt;name&gt; to hold a JSON object that maps string keys to
	/// string values.
	/// </summary>
	static Dictionary<string, string> LoadStrings(string name)
	{
		var path = "Localization/" + name;

		var file = Resources.Load<TextAsset>(path);

		try
		{
			return JsonConvert.DeserializeObject<Dictionary<string, string>> (file.text);
		}
		catch (Exception ex)
		{
			throw ex;
		}
	}

	/// <summary>
	/// "auto" maps to "ru" only for a Russian system language, and any other locale reads only the
	/// default table; a key missing from both tables returns the name in brackets, e.g. "play"
	/// becomes "[play]".
	/// </summary>
	public static string GetString(string name, string locale = "auto")
	{
		string result = null;

		bool found = false;

		if (locale.Equals ("auto")) 
		{
			switch (Application.systemLanguage) 
			{
			case SystemLanguage.Russian:
				locale = "ru";
				break;
			default:
				locale = "default";
				break;
			}
		}

		locale = locale.ToLower ();

		switch (locale)
		{
		case "ru":

			if(StringsRu == null)
				StringsRu = LoadStrings ("Ninjak_Russian");

			found = StringsRu.TryGetValue (name, out result);

            break;
		}

		if(!found)
		{
			if(StringsDefault == null)
				StringsDefault = LoadStrings ("Ninjak_English");

			StringsDefault.TryGetValue (name, out result);
		}

		if (result == null)
			result = string.Format ("[{0}]", name);

		return result;
	}
}
