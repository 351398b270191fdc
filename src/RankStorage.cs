/// <summary>
/// Singleton that holds the player's rank level.
/// </summary>
public class RankStorage
{
    private static RankStorage instance = new RankStorage();

    public static RankStorage Instance
    {
        get
        {
            return instance;
        }
    }

    public int PlayerLevel { get; set; }
}
