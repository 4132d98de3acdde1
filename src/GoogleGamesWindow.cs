/*
 * Popup that makes sure the player is signed in to Google Play Games before it opens, and offers
 * sign-out plus the achievements screen and two leaderboards.
 */
using UnityEngine;

public class GoogleGamesWindow : AbstractPopupComponent
{
    /// <summary>
    /// The lock screen covers the wait. When the player is not signed in, Login calls this method
    /// again after a successful sign-in.
    /// </summary>
    public override void Open()
    {
        LockScreen.Show();
        if (GoogleGamesDD.Platform.IsAuthenticated())
        {
            base.Open();
            LockScreen.Hide();
        }
        else
        {
            Login();
        }
    }

    private void Login()
    {
        GoogleGamesDD.Instance.SignIn((success) => {
            if (success)
            {
                Open();
            }
            else
            {
                AlertScreenComponent.Show(
                    LocalizationService.GetString("gpgs_cant_auth")
                );
            }

            LockScreen.Hide();
        });
    }

    public void Logout(bool confirmed)
    {
        // Cancelling reopens the popup, which checks sign-in again.
        FindObjectOfType<ConfirmScreenComponent>().Open(LocalizationService.GetString("gpgs_logout_confirm"), (bool ok) => {
            if (ok)
            {
                GoogleGamesDD.Instance.SignOut(() =>
                {
                });
            }
            else
            {
                Open();
            }
        });
    }

    public void ShowAchiev()
    {
        GoogleGamesDD.Platform.ShowAchievementsUI();
    }

    /// <summary>
    /// Opens the same leaderboard that IncrementScore fills with star totals.
    /// </summary>
    public void ShowLeadStars()
    {
        GoogleGamesDD.Platform.ShowLeaderboardUI("CgkIo5m9qc0WEAIQBg");
    }

    public void ShowLeadLevels()
    {
        GoogleGamesDD.Platform.ShowLeaderboardUI("CgkIo5m9qc0WEAIQCg");
    }
}
