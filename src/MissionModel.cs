/*
 * Describes one level goal as a task type and a required amount. Factory helpers and shared static
 * instances are used by MapLevelService to build its level table. ToString turns a mission into
 * localized text for the mission lists.
 */
using System;

public class MissionModel
{
    public LevelTaskEnum TaskType;

    public int AmountRequired;

    public MissionModel(LevelTaskEnum type, int amount = 1)
    {
        TaskType = type;
        AmountRequired = amount;
    }

    public enum LevelTaskEnum
    {
        CollectCoins, CollectStars, CompleteLevel, SuperJump, Timeout
    }

    /// <summary>
    /// These instances are shared across levels; the end and pause screens recognise the completion
    /// task by comparing against Complete itself.
    /// </summary>
    public static MissionModel Complete = new MissionModel(LevelTaskEnum.CompleteLevel, 1);
    public static MissionModel SuperJump = new MissionModel(LevelTaskEnum.SuperJump, 1);
    public static MissionModel Stars1 = Stars(1);
    public static MissionModel Stars2 = Stars(2);
    public static MissionModel Stars3 = Stars(3);

    public static MissionModel Stars(int amount)
    {
        return new MissionModel(LevelTaskEnum.CollectStars, amount);
    }

    public static MissionModel Coins(int amount)
    {
        return new MissionModel(LevelTaskEnum.CollectCoins, amount);
    }

    public static MissionModel SuperJumps(int count)
    {
        return new MissionModel(LevelTaskEnum.SuperJump, count);
    }

    public static MissionModel Timeout(int seconds)
    {
        return new MissionModel(LevelTaskEnum.Timeout, seconds);
    }

    public override string ToString()
    {
        switch (this.TaskType)
        {
            case LevelTaskEnum.CompleteLevel:
                return LocalizationService.GetString("mission_complete_level");
            case LevelTaskEnum.CollectCoins:
                // An amount of 1 shows the generic any-coins text, while larger amounts such as
                // Coins(100) fill in the number.
                return this.AmountRequired > 1 ? String.Format(LocalizationService.GetString("mission_collect_coins"), AmountRequired) : LocalizationService.GetString("mission_collect_coins_any");
            case LevelTaskEnum.CollectStars:
                return String.Format(LocalizationService.GetString("mission_collect_stars"), AmountRequired);
            case LevelTaskEnum.SuperJump:
                return AmountRequired > 1 ? String.Format(LocalizationService.GetString("mission_super_jumps"), AmountRequired) : LocalizationService.GetString("mission_super_jump");
            case LevelTaskEnum.Timeout:
                // Minutes and Seconds are TimeSpan components: 90 seconds shows 1 and 30, and any
                // whole hours are dropped.
                return String.Format(LocalizationService.GetString("mission_timeout"), TimeSpan.FromSeconds(AmountRequired).Minutes, TimeSpan.FromSeconds(AmountRequired).Seconds);
        }
        // Reached only for values outside the five enum members.
        return "Show me the magic (%";
    }
}
