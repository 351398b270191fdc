using System.Collections.Generic;

/// <summary>
/// Singleton that holds the player's league deck, which GetStatus sends when NeedSendDeck is set.
/// </summary>
public class PVPManager
{
    private static PVPManager instance = new PVPManager();

    private PVPManager()
    {
        PVPDeck = new List<PVPUnit>();
    }

    public static PVPManager Instance
    {
        get
        {
            return instance;
        }
    }

    public bool NeedSendDeck { get; set; }

    public List<PVPUnit> PVPDeck { get; private set; }

    /// <summary>
    /// Six bytes a unit, in the order of PVPUnit's constructor: creature type, level, health, attack,
    /// luck and position.
    /// </summary>
    public byte[] GetDeckInfoForPVPServer()
    {
        List<byte> info = new List<byte>();
        foreach (PVPUnit unit in PVPDeck)
        {
            info.Add((byte)unit.CreatureType);
            info.Add((byte)unit.UnitLevel);
            info.Add((byte)unit.HealthBonus);
            info.Add((byte)unit.AttackBonus);
            info.Add((byte)unit.LuckBonus);
            info.Add((byte)unit.Position);
        }
        return info.ToArray();
    }
}
