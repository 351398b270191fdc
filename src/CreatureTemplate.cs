/// <summary>
/// A unit's template; its kind travels to the league server as one byte.
/// </summary>
public class CreatureTemplate
{
    public enum CreatureType : byte
    {
        Rookie,
        Brawler,
        Shooter,
        Medic,
        Sniper
    }
}
