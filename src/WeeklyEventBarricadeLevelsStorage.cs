/*
 * Keeps a list of parsed barricade levels and a 1-based current level, and serves each per-level
 * setting (wave, bill cooldown, damage, shooting duration, base HP) from the current level's
 * entry. The count of levels passed is stored on the WeeklyEventManager singleton for the current
 * event id. GetReward uses it so that each level pays its reward once per event. NextLevel
 * advances the level and raises BarricadeLevelUpped.
 */
using System;
using System.Collections.Generic;

public class WeeklyEventBarricadeLevelsStorage {

	public delegate void BarricadeLevelDelegate(int level);

	/// <summary>
	/// Starts with an empty handler, so raising it never needs a null check.
	/// </summary>
	public event BarricadeLevelDelegate BarricadeLevelUpped = delegate(int level) {};

    private int currentLevel = 1;
    public int CurrentLevel {
        get { return currentLevel; }
        private set {
            currentLevel = value;
            BarricadeLevelUpped(currentLevel);
        }
    }

    private List<WeeklyEventBarricadeLevel> levels;

    public WeeklyEventBarricadeLevelsStorage() {
        levels = new List<WeeklyEventBarricadeLevel>();
    }

    public void ResetLevel() {
        // Writes the field directly, so BarricadeLevelUpped is not raised.
        currentLevel = 1;
    }

    public string GetReward() {
        // A new event id resets the passed count, so rewards become available again for each
        // event.
        if (WeeklyEventManager.Instance.EventData.CurrentEventId != WeeklyEventManager.Instance.BarricadeLevelsPassedEventId) {
            WeeklyEventManager.Instance.BarricadeLevelsPassedEventId = WeeklyEventManager.Instance.EventData.CurrentEventId;
            WeeklyEventManager.Instance.BarricadeLevelsPassed = 0;
        }

        // Example: with 2 levels passed, level 2 gives null, and level 3 of 3 gives the reward of
        // levels[2].
        if (currentLevel <= WeeklyEventManager.Instance.BarricadeLevelsPassed || currentLevel > levels.Count)
            return null;

        return GetCurrentLevelData().Reward;
    }

    public void NextLevel() {
        // The passed count grows only when clearing a level beyond the previous best.
        if (currentLevel > WeeklyEventManager.Instance.BarricadeLevelsPassed)
            WeeklyEventManager.Instance.BarricadeLevelsPassed++;
        CurrentLevel++;
    }

    private WeeklyEventBarricadeLevel GetCurrentLevelData() {
        // Levels past the end reuse the last entry; with 5 levels, level 7 reads index 4.
        return levels[currentLevel <= levels.Count ? currentLevel - 1 : levels.Count - 1];
    }

    public string GetWave() {
        return GetCurrentLevelData().Wave;
    }

    public int GetBillCooldown() {
        return GetCurrentLevelData().BanditBillCooldown;
    }

    public int GetBillDamage() {
        return GetCurrentLevelData().BanditBillDamage;
    }

    public int GetBillShootingDuration() {
        return GetCurrentLevelData().BanditBillShootingDuration;
    }

    public void AddLevel(Dictionary<string, object> levelEntry) {
        levels.Add(WeeklyEventBarricadeLevel.Parse(levelEntry));
    }

    public int GetBarricadeHP() {
        return GetCurrentLevelData().BaseHP;
    }
}
