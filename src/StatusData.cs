using Newtonsoft.Json.Linq;

/// <summary>
/// The player's standing in the league: place in the room and wins.
/// </summary>
public class StatusData
{
    public int Place { get; private set; }
    public int Score { get; private set; }

    public static StatusData FromJson(JObject json)
    {
        return new StatusData
        {
            Place = json["Place"].ToObject<int>(),
            Score = json["Score"].ToObject<int>()
        };
    }
}
