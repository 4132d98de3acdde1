/*
 * Runs a single-item popup that sells SkillOwn at the shared store price. A purchase adds 5 uses,
 * refreshes the top panel and level counters, starts the skill when a level is running, and closes
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreSkillOwnComponent : AbstractPopupComponent
{
	public Button BuyButton;

	public void BuySkill()
	{
		if (PlayerService.Instance.Coins >= StoreScreenComponent.StoreItems["SkillOwn"])
		{
			PlayerService.Instance.SkillOwn += 5;
			PlayerService.Instance.Coins -= StoreScreenComponent.StoreItems["SkillOwn"];
			UpdateItems();
			TopPanelComponent topPanel = Object.FindObjectOfType<TopPanelComponent>();
			if ((bool)topPanel)
			{
				topPanel.UpdateUI();
			}
			LevelSceneController level = Object.FindObjectOfType<LevelSceneController>();
			if ((bool)level)
			{
				level.UpdateCounters();
				level.StartSkillOwn();
			}
			Close();
		}
	}

	private void UpdateItems()
	{
		// Reloads player values, then enables the button only when coins cover the price and sets
		// its label to that price.
		PlayerService.Instance.ReloadValues();
		BuyButton.interactable = PlayerService.Instance.Coins >= StoreScreenComponent.StoreItems["SkillOwn"];
		BuyButton.transform.Finds<Text>("Text").text = StoreScreenComponent.StoreItems["SkillOwn"].ToString();
	}

	public override void Open()
	{
		UpdateItems();
		base.Open();
	}
}
