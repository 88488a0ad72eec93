/// <summary>
/// Costume sets. An item's asset and sprite names contain its set's name.
/// </summary>
public enum Set
{
    Empty,
    Queen,
    Priestess,
    Warrior,
    Dancer,
}
