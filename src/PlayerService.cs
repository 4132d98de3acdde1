/*
 * Holds the player's progress and settings in a lazily created singleton that caches encrypted
 * PlayerPrefs integers in fields. The private constructor runs ReloadValues, so the first Instance
 * access loads every cached value. After that, getters read the fields and each setter writes
 * through with PlayerPrefsUtility.SetEncryptedInt. The Google login flag is read only on its first
 * get, and per-hero unlock flags are never cached but read from prefs on each IsHeroActive call.
 */
using System;
using UnityEngine;

public class PlayerService
{

    private PlayerService()
    {
        ReloadValues();
    }

    private static PlayerService _instance;

    public static PlayerService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerService();
            }
            return _instance;
        }
    }

    public const string PREF_STARS = "player_stars";
    public const string PREF_COINS = "player_coins";
    public const string PREF_LIFE_SAVERS = "player_life_savers";
    public const string PREF_SKILL_OWN = "player_skill_own";
    public const string PREF_SKILL_MAIN = "player_skill_main";
    public const string PREF_HERO_CURRENT = "hero_current";
    /// <summary>
    /// Only a prefix; GetHeroPrefString appends the hero index to form one key per hero.
    /// </summary>
    public const string PREF_HERO_ACTIVE = "hero_active";
    public const string PREF_GOOGLE_LOGIN_STATE = "google_logged";
    public const string PREF_GRAPHIC_QUALITY = "graphic_qlt";

    int _stars;
    int _coins;
    int _lifeSavers;
    int _skillOwn;
    int _skillMain;
    int _heroCurrentIndex;
    int _graphicQuality;
    /// <summary>
    /// Null until the first get reads it from prefs; ReloadValues leaves it alone, so a stored flag
    /// changed elsewhere afterwards is not picked up.
    /// </summary>
    bool? _isLoggedToGoogle;

    public PlayerService ReloadValues()
    {
        // Flushes pending preference writes to disk before the fields are read back.
        PlayerPrefs.Save();
        _stars = PlayerPrefsUtility.GetEncryptedInt(PREF_STARS, 0);
        _coins = PlayerPrefsUtility.GetEncryptedInt(PREF_COINS, 0);
        _lifeSavers = PlayerPrefsUtility.GetEncryptedInt(PREF_LIFE_SAVERS, 0);
        _skillOwn = PlayerPrefsUtility.GetEncryptedInt(PREF_SKILL_OWN, 0);
        _skillMain = PlayerPrefsUtility.GetEncryptedInt(PREF_SKILL_MAIN, 0);
        _heroCurrentIndex = PlayerPrefsUtility.GetEncryptedInt(PREF_HERO_CURRENT, 0);
        // -1 is passed as the default here, where every other value uses 0.
        _graphicQuality = PlayerPrefsUtility.GetEncryptedInt(PREF_GRAPHIC_QUALITY, -1);

        // Returning this lets a caller chain a read, as in Instance.ReloadValues().Coins.
        return this;
    }

    public int Stars
    {
        get
        {
            return _stars;
        }
        set
        {
            _stars = value;
            // Written through but not flushed; it reaches disk on the next PlayerPrefs.Save, for
            // example from the LifeSavers setter or ReloadValues.
            PlayerPrefsUtility.SetEncryptedInt(PREF_STARS, _stars);
        }
    }

    /// <summary>
    /// Store Money
    /// </summary>
    public int Coins
    {
        get
        {
            return _coins;
        }
        set
        {
            _coins = value;
            PlayerPrefsUtility.SetEncryptedInt(PREF_COINS, _coins);
        }
    }

    public int LifeSavers
    {
        get
        {
            return _lifeSavers;
        }
        set
        {
            _lifeSavers = value;
            PlayerPrefsUtility.SetEncryptedInt(PREF_LIFE_SAVERS, _lifeSavers);
            // This setter, like SkillOwn and SkillMain, flushes to disk at once.
            PlayerPrefs.Save();
        }
    }

    public int SkillOwn
    {
        get
        {
            return _skillOwn;
        }
        set
        {
            _skillOwn = value;
            PlayerPrefsUtility.SetEncryptedInt(PREF_SKILL_OWN, _skillOwn);
            PlayerPrefs.Save();
        }
    }

    public int SkillMain
    {
        get
        {
            return _skillMain;
        }
        set
        {
            _skillMain = value;
            PlayerPrefsUtility.SetEncryptedInt(PREF_SKILL_MAIN, _skillMain);
            PlayerPrefs.Save();
        }
    }

    public int HeroCurrentIndex
    {
        get
        {
            return _heroCurrentIndex;
        }
        set
        {
            // For example, setting 2 throws ArgumentException unless SetHeroActive(2) stored a
            // nonzero flag, and then neither the field nor the pref changes.
            if (IsHeroActive(value) == false)
                throw new ArgumentException("hero is not active");

            _heroCurrentIndex = value;
            PlayerPrefsUtility.SetEncryptedInt(PREF_HERO_CURRENT, _heroCurrentIndex);
        }
    }

    public int GraphicQuality
    {
        get
        {
            return _graphicQuality;
        }
        set
        {
            _graphicQuality = value;
            PlayerPrefsUtility.SetEncryptedInt(PREF_GRAPHIC_QUALITY, _graphicQuality);
        }
    }

    public bool IsLoggedToGoogle
    {
        get
        {
            if (_isLoggedToGoogle == null)
            {
                // Only a stored 1 reads as logged in; 0 or any other number gives false.
                _isLoggedToGoogle = PlayerPrefsUtility.GetEncryptedInt(PREF_GOOGLE_LOGIN_STATE, 0) == 1;
            }

            return _isLoggedToGoogle.Value;
        }
        set
        {
            _isLoggedToGoogle = value;
            PlayerPrefsUtility.SetEncryptedInt(PREF_GOOGLE_LOGIN_STATE, value ? 1 : 0);
        }
    }


    public static string GetHeroPrefString(int index)
    {
        // Index 3 gives the key hero_active_3.
        return string.Format("{0}_{1}", PREF_HERO_ACTIVE, index);
    }

    public bool IsHeroActive(int index)
    {
        // Hero 0 counts as active whatever is stored, so SetHeroActive(0, false) has no effect
        // here.
        if (index == 0)
            return true;

        return PlayerPrefsUtility.GetEncryptedInt(GetHeroPrefString(index), 0) != 0;
    }

    public void SetHeroActive(int index, bool isActive = true)
    {
        PlayerPrefsUtility.SetEncryptedInt(GetHeroPrefString(index), isActive ? 1 : 0);
    }

}
