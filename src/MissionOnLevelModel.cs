/*
 * Pairs a mission definition with the progress counted during one level and derives completion
 * from that count; an extension method creates the pair.
 */
using UnityEngine;

public class MissionOnLevelModel
{
  public MissionOnLevelModel(MissionModel missionTask)
  {
    MissionTask = missionTask;
  }

  public MissionModel MissionTask { get; private set; }

  public int AmountCurrent = 0;

  public bool IsCompleted
  {
    get
    {
      switch (MissionTask.TaskType)
      {
        case MissionModel.LevelTaskEnum.Timeout:
          // A Timeout mission is complete whenever its counter is above zero; other types need the
          // required amount, e.g. 3 of 3.
          return AmountCurrent > 0;
        default:
          return AmountCurrent >= MissionTask.AmountRequired;
      }
    }
  }

  public override string ToString()
  {
    return MissionTask.ToString();
  }
}

public static class MissionModelExtension
{
  public static MissionOnLevelModel ToMissionLevel(this MissionModel self)
  {
    return new MissionOnLevelModel(self);
  }
}
