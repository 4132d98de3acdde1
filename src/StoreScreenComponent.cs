/*
 * Runs a store popup with three tabs. Item prices come from StoreItems, and hero prices in stars
 * and coins come from _heroes. Open and OpenTab refresh counters, button states and labels by
 * finding children along fixed paths under screen/Panel/Content. Buying an item deducts coins from
 * PlayerService, shows a tip and refreshes. Buying a hero deducts only its coins, activates it and
 * selects it. Selecting a hero restarts the current level when a LevelSceneController exists, and
 * otherwise redraws the hero tab.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class StoreScreenComponent : AbstractPopupComponent
{
	private class StarsCoinsPrice
	{
		public int Coins;

		public int Stars;
	}

	public Button Tab01Button;

	public Button Tab02Button;

	public Button Tab03Button;

	public GameObject Tab01Content;

	public GameObject Tab02Content;

	public GameObject Tab03Content;

	public Text CurrentCoinsText;

	public Text CurrentCoins2Text;

	private IAPController _iap;

	/// <summary>
	/// Coin price for each item key. The keys also name the Tab01 child objects, and
	/// StoreSkillOwnComponent reads the SkillOwn price.
	/// </summary>
	public static readonly Dictionary<string, int> StoreItems = new Dictionary<string, int>
	{
		{ "LifeSavers", 5000 },
		{ "SkillMain", 250 },
		{ "SkillOwn", 1000 }
	};

	/// <summary>
	/// Indexed by hero number 0–2, matching the children Hero00 to Hero02. A negative price shows
	/// "?" and keeps that hero's button disabled.
	/// </summary>
	private readonly StarsCoinsPrice[] _heroes = new StarsCoinsPrice[3]
	{
		new StarsCoinsPrice
		{
			Coins = 0,
			Stars = 0
		},
		new StarsCoinsPrice
		{
			Coins = 150000,
			Stars = 100
		},
		new StarsCoinsPrice
		{
			Coins = -1,
			Stars = -1
		}
	};

	private void Start()
	{
		_iap = Object.FindObjectOfType<IAPController>();
	}

	public override void Open()
	{
		UpdateCoinsView();
		UpdateItems();
		UpdateHeroes();
		base.Open();
	}

	private void UpdateCoinsView()
	{
		CurrentCoinsText.text = PlayerService.Instance.Coins.ToString("#,##0");
		CurrentCoins2Text.text = PlayerService.Instance.Coins.ToString("#,##0");
	}

	public void OpenTab(int index)
	{
		// Only the chosen tab's button is opaque and only its content is active. An index outside
		// 0–2 hides all three.
		Tab01Button.transform.SetOpacity((index == 0) ? 1 : 0);
		Tab02Button.transform.SetOpacity((index == 1) ? 1 : 0);
		Tab03Button.transform.SetOpacity((index == 2) ? 1 : 0);
		Tab01Content.SetActive(index == 0);
		Tab02Content.SetActive(index == 1);
		Tab03Content.SetActive(index == 2);
		UpdateItems();
		UpdateHeroes();
	}

	private void UpdateItems()
	{
		UpdateCoinsView();
		// Values are reloaded before being read. Each buy button is enabled only when coins cover
		// the price, so 300 coins enables SkillMain (250) but not SkillOwn (1000).
		PlayerService.Instance.ReloadValues();
		base.transform.Finds<Button>("screen", "Panel", "Content", "Tab01", "LifeSavers", "Button").interactable = PlayerService.Instance.Coins >= StoreItems["LifeSavers"];
		base.transform.Finds<Text>("screen", "Panel", "Content", "Tab01", "LifeSavers", "Button", "Text").text = StoreItems["LifeSavers"].ToString();
		base.transform.Finds<Text>("screen", "Panel", "Content", "Tab01", "LifeSavers", "CounterText").text = PlayerService.Instance.LifeSavers.ToString();
		// A counter stays hidden while its count is zero.
		base.transform.Finds("screen", "Panel", "Content", "Tab01", "LifeSavers", "CounterText").gameObject.SetActive(PlayerService.Instance.LifeSavers > 0);
		base.transform.Finds<Button>("screen", "Panel", "Content", "Tab01", "SkillMain", "Button").interactable = PlayerService.Instance.Coins >= StoreItems["SkillMain"];
		base.transform.Finds<Text>("screen", "Panel", "Content", "Tab01", "SkillMain", "Button", "Text").text = StoreItems["SkillMain"].ToString();
		base.transform.Finds<Text>("screen", "Panel", "Content", "Tab01", "SkillMain", "CounterText").text = PlayerService.Instance.SkillMain.ToString();
		base.transform.Finds("screen", "Panel", "Content", "Tab01", "SkillMain", "CounterText").gameObject.SetActive(PlayerService.Instance.SkillMain > 0);
		base.transform.Finds<Button>("screen", "Panel", "Content", "Tab01", "SkillOwn", "Button").interactable = PlayerService.Instance.Coins >= StoreItems["SkillOwn"];
		base.transform.Finds<Text>("screen", "Panel", "Content", "Tab01", "SkillOwn", "Button", "Text").text = StoreItems["SkillOwn"].ToString();
		base.transform.Finds<Text>("screen", "Panel", "Content", "Tab01", "SkillOwn", "CounterText").text = PlayerService.Instance.SkillOwn.ToString();
		base.transform.Finds("screen", "Panel", "Content", "Tab01", "SkillOwn", "CounterText").gameObject.SetActive(PlayerService.Instance.SkillOwn > 0);
		// Other UI that shows the same counters is refreshed when present in the scene.
		TopPanelComponent topPanel = Object.FindObjectOfType<TopPanelComponent>();
		if ((bool)topPanel)
		{
			topPanel.UpdateUI();
		}
		LevelSceneController level = Object.FindObjectOfType<LevelSceneController>();
		if ((bool)level)
		{
			level.UpdateCounters();
		}
	}

	public void UpdateHeroes()
	{
		for (int i = 0; i < 3; i++)
		{
			string name = $"Hero{i:00}";
			// Listeners are cleared before one is added so that repeated refreshes do not stack
			// handlers.
			base.transform.Finds<Button>("screen", "Panel", "Content", "Tab03", name).onClick.RemoveAllListeners();
			// A copy of i, so each click handler keeps its own hero index.
			int index = i;
			base.transform.Finds<Button>("screen", "Panel", "Content", "Tab03", name).onClick.AddListener(delegate
			{
				if (PlayerService.Instance.IsHeroActive(index))
				{
					SelectHero(index);
				}
				else
				{
					BuyHero(index);
				}
			});
			base.transform.Finds("screen", "Panel", "Content", "Tab03", name, "CheckImage").gameObject.SetActive(value: false);
			base.transform.Finds("screen", "Panel", "Content", "Tab03", name, "costs").gameObject.SetActive(value: true);
			base.transform.Finds<Text>("screen", "Panel", "Content", "Tab03", name, "costs", "StarText").text = ((_heroes[i].Stars >= 0) ? _heroes[i].Stars.ToString() : "?");
			base.transform.Finds<Text>("screen", "Panel", "Content", "Tab03", name, "costs", "CoinText").text = ((_heroes[i].Coins >= 0) ? _heroes[i].Coins.ToShortString() : "?");
			// Owned heroes hide their prices and skip the affordability check, and only the
			// current hero shows the check mark.
			if (PlayerService.Instance.IsHeroActive(i))
			{
				base.transform.Finds("screen", "Panel", "Content", "Tab03", name, "costs").gameObject.SetActive(value: false);
				if (PlayerService.Instance.HeroCurrentIndex == i)
				{
					base.transform.Finds("screen", "Panel", "Content", "Tab03", name, "CheckImage").gameObject.SetActive(value: true);
				}
				continue;
			}
			// Hero 1 needs 100 stars and 150000 coins. With 120 stars and 90000 coins, its button
			// stays disabled.
			bool flag = true;
			if (_heroes[i].Stars < 0 || _heroes[i].Coins < 0)
			{
				flag = false;
			}
			else if (PlayerService.Instance.Stars < _heroes[i].Stars)
			{
				flag = false;
			}
			else if (PlayerService.Instance.Coins < _heroes[i].Coins)
			{
				flag = false;
			}
			base.transform.Finds<Button>("screen", "Panel", "Content", "Tab03", name).interactable = flag;
		}
	}

	private void ShowAlert(object message)
	{
		AlertScreenComponent alert = Object.FindObjectOfType<AlertScreenComponent>();
		if ((bool)alert)
		{
			alert.Open(message.ToString());
		}
	}

	public void BuyInMarket(string sId)
	{
		// Looks the product up by ShortId. An unknown ID throws, and a rejected purchase logs a
		// warning and shows a localized alert.
		AbstractProductModel product = IAPController.Products.FirstOrDefault((AbstractProductModel x) => x.ShortId.Equals(sId));
		if (product == null)
		{
			throw new UnityException(string.Format("product with short ID '{0}' not found", sId));
		}
		if (!_iap.BuyProduct(product))
		{
			Debug.LogWarning("can't buy: " + sId);
			ShowAlert(LocalizationService.GetString("iap_reject"));
		}
	}

	public void BuyLifeSaver()
	{
		if (PlayerService.Instance.Coins >= StoreItems["LifeSavers"])
		{
			// Pays 5000 coins for 5 life savers, and does nothing when coins fall short.
			PlayerService.Instance.LifeSavers += 5;
			PlayerService.Instance.Coins -= StoreItems["LifeSavers"];
			TipV2 tip = base.transform.Finds<TipV2>("screen", "TipV2");
			Transform image = base.transform.Finds("screen", "Panel", "Content", "Tab01", "LifeSavers", "Image");
			tip.Show(string.Format(LocalizationService.GetString("iap_item_add_life_saver"), 5), image, withPaddings: false);
			UpdateItems();
		}
	}

	public void BuySKillMain()
	{
		if (PlayerService.Instance.Coins >= StoreItems["SkillMain"])
		{
			PlayerService.Instance.SkillMain++;
			PlayerService.Instance.Coins -= StoreItems["SkillMain"];
			TipV2 tip = base.transform.Finds<TipV2>("screen", "TipV2");
			Transform image = base.transform.Finds("screen", "Panel", "Content", "Tab01", "SkillMain", "Image");
			tip.Show(string.Format(LocalizationService.GetString("iap_item_add_skill_main"), 1), image, withPaddings: false);
			UpdateItems();
		}
	}

	public void BuySKillOwn()
	{
		if (PlayerService.Instance.Coins >= StoreItems["SkillOwn"])
		{
			// Pays 1000 coins for 5 SkillOwn, while SkillMain above gives 1 for 250.
			PlayerService.Instance.SkillOwn += 5;
			PlayerService.Instance.Coins -= StoreItems["SkillOwn"];
			TipV2 tip = base.transform.Finds<TipV2>("screen", "TipV2");
			Transform image = base.transform.Finds("screen", "Panel", "Content", "Tab01", "SkillOwn", "Image");
			tip.Show(string.Format(LocalizationService.GetString("iap_item_add_skill_own"), 5), image, withPaddings: false);
			UpdateItems();
		}
	}

	public void BuyHero(int index)
	{
		Debug.Log("Buy hero: " + index);
		// Checks the current hero first, then stars, then coins. Stars act only as a threshold and
		// are never deducted.
		if (index == PlayerService.Instance.HeroCurrentIndex)
		{
			ShowAlert(LocalizationService.GetString("buy_hero_exists"));
		}
		else if (PlayerService.Instance.Stars < _heroes[index].Stars)
		{
			ShowAlert(LocalizationService.GetString("buy_hero_not_enough_stars"));
		}
		else if (PlayerService.Instance.Coins < _heroes[index].Coins)
		{
			ShowAlert(LocalizationService.GetString("buy_hero_not_enough_coins"));
		}
		else
		{
			PlayerService.Instance.Coins -= _heroes[index].Coins;
			PlayerService.Instance.SetHeroActive(index, isActive: true);
			SelectHero(index);
		}
	}

	public void SelectHero(int index)
	{
		Debug.Log("Select hero: " + index);
		PlayerService.Instance.HeroCurrentIndex = index;
		LevelSceneController level = Object.FindObjectOfType<LevelSceneController>();
		if ((bool)level)
		{
			// With a level loaded, changing hero repeats the level without asking. Otherwise only
			// the hero tab redraws.
			level.RepeatCurrentLevel(confirm: false);
		}
		else
		{
			UpdateHeroes();
		}
	}
}
