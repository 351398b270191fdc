using Newtonsoft.Json.Linq;

/// <summary>
/// The league room as the server sends it: its id and, in parallel arrays, each member's id, nick
/// and wins.
/// </summary>
public class Room
{
    public string Id { get; private set; }
    public string[] UserIds { get; private set; }
    public string[] Nicks { get; private set; }
    public int[] Scores { get; private set; }

    public static Room FromJson(JObject json)
    {
        return new Room
        {
            Id = json["Id"].ToObject<string>(),
            UserIds = json["UserIds"].ToObject<string[]>(),
            Nicks = json["Nicks"].ToObject<string[]>(),
            Scores = json["Scores"].ToObject<int[]>()
        };
    }
}
