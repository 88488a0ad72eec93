/// <summary>
/// The profile's game modes. Normal is 0; the harder ones are 1 and up.
/// </summary>
public static class GameMode
{
    public const int Normal = 0;
    public const int Hard = 1;
}
