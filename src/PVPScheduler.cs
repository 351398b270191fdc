/*
 * Tracks when the current PVP league ends, using network time updates from ConfigAndDateLoader.
 * Init subscribes to NTPDateChanged, and each update reports the time left through TimerChanged.
 * Once that time reaches zero or less, the end time is cleared, the notification flag is raised
 * and LeagueEnded fires. DateTime.MinValue means no league is scheduled. Both values are saved and
 * loaded through the server saver.
 */
using System;
using UnityEngine;
using SaveGame;

public class PVPScheduler : ISaveable
{
    private static PVPScheduler instance = new PVPScheduler();
    private DateTime leagueEndsAt;
    private bool needShowNotification;

    public event Action<TimeSpan> TimerChanged = (a) => { };
    public event Action LeagueEnded = () => { };
    public event Action NeedShowNotificationChanged = () => { };

    public PVPScheduler()
    {
        leagueEndsAt = DateTime.MinValue;
        needShowNotification = false;
    }

    public static PVPScheduler Instance
    {
        get
        {
            return instance;
        }
    }

    public DateTime LeagueEndsAt
    {
        get
        {
            return leagueEndsAt;
        }
        set
        {
            leagueEndsAt = value;
            // A real end time also schedules a forced date request ten seconds before it, so a
            // fresh time arrives near the deadline. Setting MinValue leaves that schedule
            // untouched.
            if (value != DateTime.MinValue)
            {
                ConfigAndDateLoader.Instance.DateWhenForceRequestDate = leagueEndsAt.AddSeconds(-10);
            }
        }
    }

    public bool NeedShowNotification
    {
        get
        {
            return needShowNotification;
        }
        set
        {
            // Equal values return early, so NeedShowNotificationChanged fires only on an actual
            // change.
            if (needShowNotification == value)
            {
                return;
            }
            needShowNotification = value;
            NeedShowNotificationChanged();
        }
    }

    public void Init()
    {
        ConfigAndDateLoader.Instance.NTPDateChanged += OnNTPDateChanged;
    }

    private void OnNTPDateChanged(DateTime now)
    {
        if (LeagueEndsAt == DateTime.MinValue)
        {
            return;
        }

        TimeSpan ts = LeagueEndsAt - now;
        TimerChanged(ts);
        // Example: with an end of 12:00:00 and now at 12:00:03, ts is -3 s, and TimerChanged
        // receives that negative span before the league ends. Resetting LeagueEndsAt first makes
        // later updates return early, so LeagueEnded fires once per end time.
        if (ts.Ticks <= 0)
        {
            Debug.Log("PVPTimer finished");
            LeagueEndsAt = DateTime.MinValue;
            NeedShowNotification = true;
            LeagueEnded();
        }
    }

    void ISaveable.OnSave(ISaver saverLocal, ISaver saverServer)
    {
        saverServer.SaveItem("PVPScheduler.LeagueEndsAt", LeagueEndsAt);
        saverServer.SaveItem("PVPScheduler.NeedShowNotification", needShowNotification);
    }

    void ISaveable.CleanupBeforeOnLoad()
    {
        leagueEndsAt = DateTime.MinValue;
        needShowNotification = false;
    }

    void ISaveable.OnLoad(ILoader loaderLocal, ILoader loaderServer)
    {
        // The end time goes through the property setter, so a loaded time also reschedules the
        // forced date request. The flag is written to the field, so NeedShowNotificationChanged is
        // not raised.
        LeagueEndsAt = loaderServer.LoadItem("PVPScheduler.LeagueEndsAt", DateTime.MinValue);
        needShowNotification = loaderServer.LoadItem("PVPScheduler.NeedShowNotification", false);
    }
}
