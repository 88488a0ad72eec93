namespace Belmera.Common
{
    /// <summary>
    /// Developer cheats and their logs: off unless a developer build turns them on.
    /// </summary>
    public static class Cheats
    {
        public static bool Enabled;
    }
}
