/// <summary>
/// The weekly event that is running.
/// </summary>
public class WeeklyEventData
{
    public int CurrentEventId { get; set; }
}
