using System.Collections.Generic;

/// <summary>
/// Singleton that holds the bus's upgrade levels, which the game fills.
/// </summary>
public class BusManager
{
    private static BusManager instance = new BusManager();

    private BusManager()
    {
        UpgradeLevels = new List<byte>();
    }

    public static BusManager Instance
    {
        get
        {
            return instance;
        }
    }

    public List<byte> UpgradeLevels { get; private set; }

    public byte[] GetBusInfoForPVPServer()
    {
        return UpgradeLevels.ToArray();
    }
}
