/// <summary>
/// The kinds of loot picked up during the weekly event.
/// </summary>
public enum CollectableItem
{
    Ammo,
    Medkit,
    Scrap,
    Fuel
}
