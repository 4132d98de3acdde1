/// <summary>
/// Product kinds; Coins, fixed at 0, is the only member.
/// </summary>
public enum EnumProductTypes
{
    Coins = 0,
}
