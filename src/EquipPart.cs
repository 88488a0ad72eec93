/// <summary>
/// The five equipment slots; Body sprites are named "chestarmor".
/// </summary>
public enum EquipPart
{
    Head,
    Body,
    Hands,
    Legs,
    Feet,
}
