/*
 * Shows the player's coin and star totals from PlayerService, and its buttons open the store
 * window or the Google games window; call UpdateUI again after the totals change.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopPanelComponent : MonoBehaviour
{
    public Text CoinsText;
    public Text StarsText;
    public TipCounterComponent TipsCoins;
    public TipCounterComponent TipsStars;
    public Button CoinsBtn;
    public Button StarsBtn;

    private void Start()
    {
        CoinsBtn.onClick.AddListener(OnCoinsClicked);
        StarsBtn.onClick.AddListener(OnStarsClicked);

        UpdateUI();
    }

    public void UpdateUI()
    {
        var coins = PlayerService.Instance.Coins;

        var parentCoins = string.Empty;

        // Divides by 1000 and appends "k" until the value drops below a million, e.g. 25,000,000
        // becomes "25,000k" and 2,500,000,000 becomes "2,500kk".
        while (coins >= 1000000)
        {
            coins /= 1000;

            parentCoins += "k";
        }

        CoinsText.text = coins.ToString("#,##0") + parentCoins;

        StarsText.text = PlayerService.Instance.Stars.ToString("#,##0");
    }

    void OnCoinsClicked()
    {
        FindObjectOfType<StoreScreenComponent>().Open();
    }

    void OnStarsClicked()
    {
        FindObjectOfType<GoogleGamesWindow>().Open();
    }
}
