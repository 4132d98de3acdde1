/// <summary>
/// Ad finish outcome. SceneManagerService loads the scene for all three values.
/// </summary>
public enum RequestResultEnum
{
    Success = 0,
    Fail = 1,
    Skipped = 2,
}
