/// <summary>
/// The game's currencies.
/// </summary>
public enum InGameCurrencies
{
    Coins,
    Gems,
    Fuel
}
