using System;
using System.Collections.Generic;

/// <summary>
/// One barricade level of the weekly event, as its config entry gives it.
/// </summary>
public class WeeklyEventBarricadeLevel
{
    public string Reward { get; private set; }
    public string Wave { get; private set; }
    public int BanditBillCooldown { get; private set; }
    public int BanditBillDamage { get; private set; }
    public int BanditBillShootingDuration { get; private set; }
    public int BaseHP { get; private set; }

    /// <summary>
    /// Numbers parsed from JSON arrive as long or double, so each is converted.
    /// </summary>
    public static WeeklyEventBarricadeLevel Parse(Dictionary<string, object> levelEntry)
    {
        return new WeeklyEventBarricadeLevel
        {
            Reward = (string)levelEntry["Reward"],
            Wave = (string)levelEntry["Wave"],
            BanditBillCooldown = Convert.ToInt32(levelEntry["BanditBillCooldown"]),
            BanditBillDamage = Convert.ToInt32(levelEntry["BanditBillDamage"]),
            BanditBillShootingDuration = Convert.ToInt32(levelEntry["BanditBillShootingDuration"]),
            BaseHP = Convert.ToInt32(levelEntry["BaseHP"])
        };
    }
}
