/// <summary>
/// Singleton that holds the running weekly event and how many of its barricade levels were passed.
/// </summary>
public class WeeklyEventManager
{
    private static WeeklyEventManager instance = new WeeklyEventManager();

    private WeeklyEventManager()
    {
        EventData = new WeeklyEventData();
    }

    public static WeeklyEventManager Instance
    {
        get
        {
            return instance;
        }
    }

    public WeeklyEventData EventData { get; private set; }

    /// <summary>
    /// The event that BarricadeLevelsPassed counts for.
    /// </summary>
    public int BarricadeLevelsPassedEventId { get; set; }

    public int BarricadeLevelsPassed { get; set; }
}
