/// <summary>
/// Collectable states as the int values MapLevelService keeps per level.
/// </summary>
public static class CollectableStateEnum
{
    public const int None = 0;
    public const int Found = 1;
}
