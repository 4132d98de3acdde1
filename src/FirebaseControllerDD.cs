/*
 * A single persistent Firebase entry point. Awake keeps the first instance across scenes, destroys
 * later ones, and starts the dependency check. That check's continuation sets IsReady and raises
 * OnReady, whose built-in handler loads Remote Config. Analytics events go through LogBuilder,
 * which drops them until IsReady is true, while config getters and user properties are static
 * helpers calling Firebase directly.
 */
using Firebase;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
#pragma warning disable CS0618

public class FirebaseControllerDD : MonoBehaviour
{
	public const string RC_TEST_REMOTE = "test_remote";
	public const string RC_AD_STARTLEVEL_SKIP = "ad_startlevel_skip";
	public const string UserPropertyGoogleGamesLogged = "GoogleGamesLogged";
	/// <summary>
	/// Passed to FetchAsync as the cache expiration, so cached values younger than six hours can be
	/// reused instead of fetched.
	/// </summary>
	private readonly TimeSpan FirebaseRemoteConfigTimeCache = TimeSpan.FromHours(6);

	/// <summary>
	/// The getters return these values for their keys until fetched values are activated.
	/// </summary>
	private readonly Dictionary<string, object> _remoteDefaults = new Dictionary<string, object>()
	{
		{RC_TEST_REMOTE, "I'm still is local value -_-"},
		{RC_AD_STARTLEVEL_SKIP, 1}
	};

	public static FirebaseControllerDD Instance { get; private set; }
	public Action<bool> OnReady;
	public bool IsReady { get; private set; }

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);

			// The handler is subscribed before the check starts, so a successful result leads into
			// InitRemoteConfig.
			OnReady += OnReadyInner;
			OnFirstStart();
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
		}
	}

	#region Ready

	private void OnReadyHandle(bool success)
	{
		OnReady?.Invoke(success);
	}

	private void OnFirstStart()
	{
		// Initialize the Firebase SDK.
		FirebaseApp app = FirebaseApp.Create();

		FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
		{
			var dependencyStatus = task.Result;
			// Reset before the status check, so any status other than Available leaves it false,
			// and OnReady receives false.
			IsReady = false;

			if (dependencyStatus == DependencyStatus.Available)
			{
				// Set a flag here to indicate whether Firebase is ready to use by your app.
				IsReady = true;
			}
			else
			{
				UnityEngine.Debug.LogError(System.String.Format(
					"Could not resolve all Firebase dependencies: {0}", dependencyStatus));
				// Firebase Unity SDK is not safe to use here.
			}

			OnReadyHandle(IsReady);
		});
	}

	private void OnReadyInner(bool success)
	{
		if (success)
			InitRemoteConfig();
	}

	#endregion

	#region Events

	/// <summary>
	/// Shortcuts that build a LogBuilder with at most one parameter and send it immediately; the
	/// send result is discarded.
	/// </summary>
	public static void Log(string eventName)
	{
		new LogBuilder(eventName).Send();
	}

	public static void Log(string eventName, string paramName, long value)
	{
		new LogBuilder(eventName).AddParam(paramName, value).Send();
	}

	public static void Log(string eventName, string paramName, double value)
	{
		new LogBuilder(eventName).AddParam(paramName, value).Send();
	}

	public static void Log(string eventName, string paramName, string value)
	{
		new LogBuilder(eventName).AddParam(paramName, value).Send();
	}

	/// <summary>
	/// AddParam calls chain and append parameters in order, and Send posts them all as one
	/// analytics event.
	/// </summary>
	public class LogBuilder
	{
		private string _eventName;
		private List<Parameter> _params = new List<Parameter>();

		public LogBuilder(string eventName)
		{
			_eventName = eventName;
		}

		public LogBuilder AddParam(string name, string value)
		{
			_params.Add(new Parameter(name, value));
			return this;
		}

		public LogBuilder AddParam(string name, double value)
		{
			_params.Add(new Parameter(name, value));
			return this;
		}

		public LogBuilder AddParam(string name, long value)
		{
			_params.Add(new Parameter(name, value));
			return this;
		}

		public bool Send()
		{
			// Events sent with no instance, or before the dependency check succeeds, are dropped
			// with a warning rather than queued.
			if (!Instance || !Instance.IsReady)
			{
				UnityEngine.Debug.LogWarning($"Firebase / LogBuilder / {_eventName}: cancel event");
				return false;
			}

			try
			{
				if (_params == null || !_params.Any())
				{
					FirebaseAnalytics.LogEvent(_eventName);
				}
				else
				{
					FirebaseAnalytics.LogEvent(_eventName, _params.ToArray());
				}
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.LogError($"Firebase / LogBuilder / {_eventName}: exception {ex.Message}");
				return false;
			}

			UnityEngine.Debug.Log($"Firebase / LogBuilder / {_eventName}: ok");
			return true;
		}
	}

	#endregion

	#region Remote

	private void InitRemoteConfig()
	{
		UnityEngine.Debug.Log("Firebase / Remote / init: ok");
		// Defaults are registered before fetching, so the getters return them whether or not the
		// fetch succeeds.
		FirebaseRemoteConfig.SetDefaults(_remoteDefaults);

		FirebaseRemoteConfig.FetchAsync(FirebaseRemoteConfigTimeCache).ContinueWith(task =>
		{
			if (task.IsCanceled)
			{
				UnityEngine.Debug.LogWarning("Firebase / Remote / fetch: canceled");
			}
			else if (task.IsFaulted)
			{
				UnityEngine.Debug.LogWarning("Firebase / Remote / fetch: faulted");
			}
			else if (task.IsCompleted)
			{
				UnityEngine.Debug.Log("Firebase / Remote / fetch: successfully!");
			}

			// The status is checked after every outcome, including cancel and fault. Only Success
			// activates fetched values; other statuses keep the earlier active values or the
			// defaults.
			ConfigInfo info = FirebaseRemoteConfig.Info;
			switch (info.LastFetchStatus)
			{
				case LastFetchStatus.Success:
					FirebaseRemoteConfig.ActivateFetched();
					UnityEngine.Debug.Log($"Firebase / Remote / fetch: loaded and ready (last fetch time {info.FetchTime}).");
					break;
				case LastFetchStatus.Failure:
					switch (info.LastFetchFailureReason)
					{
						case FetchFailureReason.Error:
							UnityEngine.Debug.LogWarning("Firebase / Remote / fetch: failed for unknown reason");
							break;
						case FetchFailureReason.Throttled:
							UnityEngine.Debug.LogWarning("Firebase / Remote / fetch: throttled until " + info.ThrottledEndTime);
							break;
					}
					break;
				case LastFetchStatus.Pending:
					UnityEngine.Debug.LogWarning("Firebase / Remote / fetch: call still pending.");
					break;
			}

			UnityEngine.Debug.Log("Firebase / Remote / test: " + GetString(RC_TEST_REMOTE));
		});
	}

	/// <summary>
	/// Returns whatever values are currently active, which are the defaults until ActivateFetched
	/// has run.
	/// </summary>
	public static string GetString(string name)
	{
		return FirebaseRemoteConfig.GetValue(name).StringValue;
	}

	public static long GetLong(string name)
	{
		return FirebaseRemoteConfig.GetValue(name).LongValue;
	}

	public static double GetDouble(string name)
	{
		return FirebaseRemoteConfig.GetValue(name).DoubleValue;
	}

	public static bool GetBool(string name)
	{
		return FirebaseRemoteConfig.GetValue(name).BooleanValue;
	}
	#endregion

	#region User Properties

	public static void UpdateUserProperty(string name, string value)
	{
		// Null or empty values are skipped. The property is set on a background task, so failures
		// are only logged.
		if (string.IsNullOrEmpty(value))
			return;

		Task.Run(() =>
		{
			try
			{
				FirebaseAnalytics.SetUserProperty(name, value);
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.LogError("Firebase / update user prop " + name + " / failed");
				UnityEngine.Debug.LogError(ex);
			}
		});
	}

	#endregion
}
