/*
 * A debug popup whose actions reset or grant map progress, coins, stars and store purchases, or
 * load a test scene. Each action closes the popup. Edits go through MapLevelService, PlayerService
 * or PlayerPrefs directly, and prefs-based edits are followed by ReloadValues so PlayerService
 * reflects them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BetaMenuScreen : AbstractPopupComponent
{
    public void ResetLevels()
    {
        foreach (var map in MapLevelService.Instance.Maps)
        {
            // Clears each map's completed count together with its stored stars and big-coin state
            // keys.
            map.CompletedLevels = 0;
            PlayerPrefs.SetString(MapLevelService.GetStatePrefKey("stars", map.Name), null);
            PlayerPrefs.SetString(MapLevelService.GetStatePrefKey(TeasuresEnum.BigCoins.ToString(), map.Name), null);
            PlayerPrefs.Save();
        }

        PlayerService.Instance.ReloadValues();
        Close();
    }

    public void ResetCoins()
    {
        PlayerService.Instance.Coins = 0;
        Close();
    }

    public void ResetStars()
    {
        PlayerService.Instance.Stars = 0;
        Close();
    }

    public void ResetStore()
    {
        PlayerPrefs.SetInt(PlayerService.GetHeroPrefString(0), 0);
        PlayerPrefs.SetInt(PlayerService.GetHeroPrefString(1), 0);
        PlayerPrefs.SetInt(PlayerService.GetHeroPrefString(2), 0);
        PlayerPrefs.SetInt("player_skill_own", 0);
        PlayerPrefs.SetInt("player_skill_main", 0);
        PlayerPrefs.SetInt("player_life_savers", 0);
        PlayerPrefs.Save();
        // Reloading after Save makes the cached values match the zeroed prefs. Hero 0 is then made
        // active again, since every hero flag was just cleared.
        PlayerService.Instance.ReloadValues();
        PlayerService.Instance.SetHeroActive(0, true);
        Close();
    }

    public void AddCoins()
    {
        PlayerService.Instance.Coins += 100000;
        Close();
    }

    public void AddStars()
    {
        PlayerService.Instance.Stars += 100;
        Close();
    }

    public void OpenAllLevels()
    {
        foreach (var map in MapLevelService.Instance.Maps)
        {
            map.CompletedLevels = map.TotalLevels;
        }

        PlayerService.Instance.ReloadValues();
        Close();
    }

    public void StartTestScene()
    {
        SceneManager.LoadScene("test_jump");
    }
}
