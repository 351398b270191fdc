/// <summary>
/// The game's ad placements.
/// </summary>
public class AdManager
{
    public enum Zone
    {
        Shop,
        DoubleReward,
        Revive
    }
}
