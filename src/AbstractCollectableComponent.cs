/*
 * A collectable that, on collection, runs a subclass hook, spawns a "+N" tip, adds mission
 * progress, shows a localized message and records its treasure as found for the current map level.
 * On start it hides itself if that treasure already has a recorded state, waiting for the
 * level-loaded event first when the level is not yet loaded.
 */
using UnityEngine;

public class AbstractCollectableComponent : MonoBehaviour
{
	public int Amount = 1;
	internal MissionModel.LevelTaskEnum? MissionType;
	public string CollectLocalizedMessageId;
	public TeasuresEnum Treasure;
	public GameObject TipPrefab;

	internal LevelSceneController _level;
	private  BattleLevel _battle;

	private void Start()
	{
		this._level = FindObjectOfType<LevelSceneController>();
		this._battle = FindObjectOfType<BattleLevel>();

		// CheckTreasures reads the level's map name and level number, so it is deferred to
		// OnLevelLoaded until the level reports loaded.
		if (!this._level.IsLoaded)
		{
			FindObjectOfType<LevelEventManager>().OnLevelLoaded += this.CheckTreasures;
		}
		else
		{
			this.CheckTreasures();
		}
	}

	private void CheckTreasures()
	{
		// Treasures are ignored inside a battle level and for Nope; any stored state other than
		// None hides the object.
		if (!this._battle && Treasure != TeasuresEnum.Nope 
		    && MapLevelService.GetStateForLevel(Treasure.ToString(), _level.MapInfo.Name, _level.LevelInfo.LevelNumber) != CollectableStateEnum.None)
		{
			this.gameObject.SetActive(false);
		}
	}

	public void OnCollectHandle()
	{
		this.OnCollect();
		
		// +100
		if (this.TipPrefab)
		{
			var tip = Instantiate(this.TipPrefab, this.transform.parent);
			// The format adds a group separator, e.g. Amount 1500 shows as +1,500 under an English
			// culture.
			tip.GetComponent<TextMesh>().text = string.Format("+{0:#,##0}", this.Amount);
		}
		
		// missions
		if (MissionType.HasValue)
		{
			this._level.AddMissionProgress(MissionType.Value, Amount);
		}
		
		// message
		if (!string.IsNullOrEmpty(this.CollectLocalizedMessageId))
		{
			var msg = FindObjectOfType<PlayerMessage>();
			if (msg)
			{
				var localizedMsg = LocalizationService.GetString(this.CollectLocalizedMessageId, "auto");
				// Only text containing a brace goes through string.Format, so messages without a
				// placeholder are shown as they are.
				if (localizedMsg.Contains("{"))
				{
					localizedMsg = string.Format(localizedMsg, this.Amount);
				}
				
				msg.Show(localizedMsg, 0.5f, 1f);
			}
		}
		
		// treasures
		if (!this._battle && Treasure != TeasuresEnum.Nope)
		{
			MapLevelService.SetStateForLevel(Treasure.ToString(), _level.MapInfo.Name, _level.LevelInfo.LevelNumber, CollectableStateEnum.Found);
		}
	}

	/// <summary>
	/// Empty hook for subclasses; it runs before the tip, mission, message and treasure steps.
	/// </summary>
	public virtual void OnCollect()
	{
		
	}
}
