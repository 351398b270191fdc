using UnityEngine;

/// <summary>
/// Singleton that shows warnings to the player through the engine's log.
/// </summary>
public class WarningMessageManager
{
    private static WarningMessageManager instance = new WarningMessageManager();

    public static WarningMessageManager Instance
    {
        get
        {
            return instance;
        }
    }

    public void ShowMessage(string message)
    {
        Debug.LogWarning(message);
    }
}
