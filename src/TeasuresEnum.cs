/// <summary>
/// Treasure kinds; TempController uses BigCoins's name inside a state key.
/// </summary>
public enum TeasuresEnum
{
    Nope = 0,
    BigCoins = 1,
}
