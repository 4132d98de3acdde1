/// <summary>
/// Explicit numbers make Clockwise the enum's default value.
/// </summary>
public enum RotateDirectionEnum
{
    Clockwise = 0,
    CounterClockwise = 1,
}
