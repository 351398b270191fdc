/*
 * Counts how many times each collectable item was looted, keyed by the item itself.
 */
using System.Collections.Generic;
public class WeeklyEventGotItemsCounter {
	private Dictionary<CollectableItem, int> list = new Dictionary<CollectableItem, int> ();

	public WeeklyEventGotItemsCounter () {
	}

	public void AddLoot(CollectableItem item) {
		if (list.ContainsKey (item)) {
			list[item] = list [item] + 1;
		} else {
			list.Add (item, 1);
		}
	}

	public Dictionary<CollectableItem, int> GetItems() {
		// Returns the internal dictionary rather than a copy, so callers see later additions.
		return list;
	}
}
