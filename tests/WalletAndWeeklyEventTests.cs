/*
 * Checks three parts of the weekly event and wallet code on fresh objects: the clear behaviour of
 * the currency list, the barricade level storage, and the loot counter. The reward test writes the
 * event id of the shared WeeklyEventManager instance, so its outcome rests on that shared state.
 */
using System.Collections.Generic;
using Xunit;

public class WalletAndWeeklyEventTests
{
    [Fact]
    public void CurrencyListRefillsEveryCurrencyWithZeroOnItsOwnClearOnly()
    {
        InGameCurrenciesList list = new InGameCurrenciesList();
        list[InGameCurrencies.Gems] = 5;
        list.Clear();
        Assert.Equal(MoneyManager.AllCurrencies, list.Keys);
        Assert.All(list.Values, v => Assert.Equal(0, v));
        ((SortedList<InGameCurrencies, int>)list).Clear();
        Assert.Empty(list);
    }

    /// <summary>
    /// Builds two levels, where level n has reward "rn", wave "wn" and base HP 100 times n.
    /// </summary>
    private static WeeklyEventBarricadeLevelsStorage Storage()
    {
        WeeklyEventBarricadeLevelsStorage storage = new WeeklyEventBarricadeLevelsStorage();
        foreach (int level in new[] { 1, 2 })
        {
            // Numbers as a JSON parser hands them: long and double.
            storage.AddLevel(new Dictionary<string, object>
            {
                { "Reward", "r" + level }, { "Wave", "w" + level }, { "BanditBillCooldown", 3L },
                { "BanditBillDamage", 7.0 }, { "BanditBillShootingDuration", 2L }, { "BaseHP", 100L * level }
            });
        }
        return storage;
    }

    [Fact]
    public void RewardIsPaidOncePerEventAndNotPastTheLastLevel()
    {
        WeeklyEventManager.Instance.EventData.CurrentEventId = 11;
        WeeklyEventBarricadeLevelsStorage storage = Storage();
        List<int> upped = new List<int>();
        storage.BarricadeLevelUpped += upped.Add;

        // Levels 1 and 2 pay "r1" and "r2". Level 3 lies past the end and pays nothing. The event
        // reports the new levels 2 and 3.
        Assert.Equal("r1", storage.GetReward());
        storage.NextLevel();
        Assert.Equal("r2", storage.GetReward());
        storage.NextLevel();
        Assert.Null(storage.GetReward());
        Assert.Equal(new[] { 2, 3 }, upped);

        // Within the same event id 11, a reset does not pay level 1 again.
        storage.ResetLevel();
        Assert.Null(storage.GetReward());
        storage.NextLevel();
        Assert.Equal(2, WeeklyEventManager.Instance.BarricadeLevelsPassed);

        // A new event id lets the reset pay "r1" once more.
        WeeklyEventManager.Instance.EventData.CurrentEventId = 12;
        storage.ResetLevel();
        Assert.Equal("r1", storage.GetReward());
    }

    [Fact]
    public void LevelOneReadsTheFirstEntryAndLevelsPastTheEndTheLast()
    {
        WeeklyEventBarricadeLevelsStorage storage = Storage();
        // The long and double inputs come back as the ints 100, 3, 7 and 2.
        Assert.Equal(new object[] { "w1", 100, 3, 7, 2 }, new object[] { storage.GetWave(), storage.GetBarricadeHP(), storage.GetBillCooldown(), storage.GetBillDamage(), storage.GetBillShootingDuration() });
        storage.NextLevel();
        // Level 3 lies past the end, so it reads the last entry, "w2".
        storage.NextLevel();
        Assert.Equal("w2", storage.GetWave());
    }

    [Fact]
    public void LootIsCountedByKind()
    {
        WeeklyEventGotItemsCounter counter = new WeeklyEventGotItemsCounter();
        counter.AddLoot(CollectableItem.Scrap);
        counter.AddLoot(CollectableItem.Medkit);
        counter.AddLoot(CollectableItem.Scrap);
        Assert.Equal(new Dictionary<CollectableItem, int> { { CollectableItem.Scrap, 2 }, { CollectableItem.Medkit, 1 } }, counter.GetItems());
    }
}
