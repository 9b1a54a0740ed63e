/// <summary>
/// Enumerates the ways the player can trip or be caught.
/// </summary>
public enum PlayerTripType
{
    FacePlant,
    Tumble,
    Clothesline,
    ClutchBum,
    BurnClutchBum,
    ImpaleClutchBum,
}
