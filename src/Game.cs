using Leaderboards;
using SaveGame;
using UnityEngine;

/// <summary>
/// The start: the scene's Game object. Awake loads the saves and sets the game's services going;
/// Update drives the network date, and the saves are written on pause and on quit.
/// </summary>
public class Game : MonoBehaviour
{
    /// <summary>
    /// Set by the define symbol PRODUCTION.
    /// </summary>
    public static readonly bool IsProduction =
#if PRODUCTION
        true;
#else
        false;
#endif

    /// <summary>
    /// Set by the define symbol PRODUCTION_TESTING.
    /// </summary>
    public static readonly bool IsProductionTesting =
#if PRODUCTION_TESTING
        true;
#else
        false;
#endif

    public static Game Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);

        SaveManager.Instance.Register(PVPScheduler.Instance);
        SaveManager.Instance.Register(PVPServerPasswordHandler.Instance);
        SaveManager.Instance.Load();

        PVPScheduler.Instance.Init();
        PVPServer.Instance.Init();
        PVPServerPasswordHandler.Instance.Init();
        ConfigAndDateLoader.Instance.RequestDate();
        // Signs in after the loaded pass is in place, so the pass is dropped only for another player.
        LeaderboardService.Instance.SignIn();
    }

    private void Update()
    {
        ConfigAndDateLoader.Instance.Update();
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            SaveManager.Instance.Save();
        }
    }

    private void OnApplicationQuit()
    {
        SaveManager.Instance.Save();
    }
}
