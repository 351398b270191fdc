/// <summary>
/// Singleton that holds the player's session count.
/// </summary>
public class Analytics
{
    private static Analytics instance = new Analytics();

    public static Analytics Instance
    {
        get
        {
            return instance;
        }
    }

    public int SessionCount { get; set; }
}
