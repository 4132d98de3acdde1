/*
 * Loads scenes through a lazily created singleton and passes key/value data from the scene that
 * starts a load to the one being loaded. Every load records LastSceneName and replaces the stored
 * data with the pairs given, which the new scene reads through the indexer or GetData. LoadLevel
 * and LoadSceneAsyncWithAd show the loading indicator and an AdController ad, and load only from
 * the ad's finish callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagerService
{
    private SceneManagerService()
    {
        
    }

    private static SceneManagerService _instance;

    public static SceneManagerService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SceneManagerService();
                // ResetData creates the dictionary, so the indexer and GetData work before any
                // load has gone through this class.
                _instance.ResetData();
            }

            return _instance;
        }
    }

    public string LastSceneName { get; private set; }

    public void LoadLevel(string mapName, int levelNumber)
    {
        Time.timeScale = 0;
        SceneLoadingIndicator.Show(() => {
            
            var config = FirebaseControllerDD.GetLong("ad_startlevel_skip");
            // Post-increment: with config 2, the first two calls see counts 0 and 1 and skip the
            // ad, and every later call shows it.
            if (_adLoadLevelCounts++ < config)
            {
                Debug.Log($"ad load level: skiped by config {config} / {_adLoadLevelCounts} times");
                LoadLevelBegin(mapName, levelNumber);
                return;
            }

            AdController
                .Builder
                .SetOnFinish(result => {
                    if (result == RequestResultEnum.Success)
                    {
                        Debug.Log("ad load level: success");
                    }
                    else if (result == RequestResultEnum.Fail)
                    {
                        Debug.Log("ad load level: fail");
                    }
                    // Runs for every result, Skipped included, so the level loads whether or not
                    // the ad played.
                    LoadLevelBegin(mapName, levelNumber);
                })
                .ShowIntentitionAd();
        });
    }

    private void LoadLevelBegin(string mapName, int levelNumber)
    {
        var sceneName = MapLevelService.GetLevelSceneName(mapName, levelNumber);
        // Stores the keys mapName and levelNumber, which the level scene reads back.
        LoadSceneAsync(sceneName, "mapName", mapName, "levelNumber", levelNumber);
    }

    public void LoadScene(string sceneName, params object[] data)
    {
        LastSceneName = sceneName;
        StoreData(data);
        SceneManager.LoadScene(sceneName);
    }

    public void LoadSceneAsync(string sceneName, params object[] data)
    {
        LastSceneName = sceneName;
        StoreData(data);

        try
        {
            SceneManager.LoadSceneAsync(sceneName);
        }
        catch(System.Exception ex)
        {
            // The exception is logged and swallowed, so LastSceneName and data stay set for a
            // scene that did not start loading.
            Debug.LogError(ex);
        }
    }

    public void LoadSceneWithIndicator(string sceneName, params object[] data)
    {
        SceneLoadingIndicator.Show(() =>
        {
            LoadSceneAsync(sceneName, data);
        });
    }

    public void LoadSceneAsyncWithAd(string sceneName, params object[] data)
    {
        SceneLoadingIndicator.Show(() => {
            AdController
                .Builder
                .SetOnFinish(result => {
                    if (result == RequestResultEnum.Success)
                    {
                        Debug.Log("ad load level: success");
                    }
                    else if (result == RequestResultEnum.Fail)
                    {
                        Debug.Log("ad load level: fail");
                    }
                    LoadSceneAsync(sceneName, data);
                })
                .ShowIntentitionAd();
        });
    }

    private void StoreData(object[] data)
    {
        lastData = new Dictionary<string, object>();
        if (data != null)
        {
            // An odd count throws after lastData was emptied, so the earlier data is lost and the
            // scene is not loaded. Keys use ToString, and a repeated key keeps its last value.
            if (data.Length % 2 != 0) throw new UnityException("not even params");
            for (int i = 0; i < data.Length; i += 2)
            {
                lastData[data[i].ToString()] = data[i + 1];
            }
        }
    }

    public void ResetData()
    {
        lastData = new Dictionary<string, object>();
        LastSceneName = null;
    }

    private Dictionary<string, object> lastData;
    private int _adLoadLevelCounts = 0;

    public object this[string key]
    {
        // A missing key gives null instead of throwing.
        get => lastData.ContainsKey(key) ? lastData[key] : null;
    }

    public T GetData<T>(string key, T defaultValue)
    {
        // The cast must match the stored type: levelNumber stored as an int and read with
        // GetData<long> throws InvalidCastException.
        return lastData.ContainsKey(key) ? (T) this[key] : defaultValue;
    }
}
