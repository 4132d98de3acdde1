/*
 * Collectable that counts toward the coin mission and gives the level its Amount of coins when
 * collected.
 */
using UnityEngine;

public class CollectItemCoins : AbstractCollectableComponent
{
    public CollectItemCoins()
    {
        MissionType = MissionModel.LevelTaskEnum.CollectCoins;
    }
    public override void OnCollect()
    {
        _level.AddCoins(Amount, true, null);
    }
  
}
