/*
 * Collectable that counts toward the star mission and calls the level's AddStar when collected.
 */
using UnityEngine;

public class CollectItemStar : AbstractCollectableComponent
{
    public CollectItemStar()
    {
        MissionType = MissionModel.LevelTaskEnum.CollectStars;
    }
    public override void OnCollect()
    {
        _level.AddStar();
    }
}
