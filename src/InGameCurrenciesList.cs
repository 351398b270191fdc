/*
 * Holds an integer amount per currency, sorted by currency, with every currency in
 * MoneyManager.AllCurrencies present at zero after construction or Clear.
 */
using System.Collections;
using System.Collections.Generic;

public class InGameCurrenciesList : SortedList<InGameCurrencies, int>
{
	public InGameCurrenciesList()
	{
		Clear ();
	}
	/// <summary>
	/// Hides the base Clear, so a call through a SortedList reference only empties the list and
	/// adds no zero entries.
	/// </summary>
	public new void Clear()
	{
		// Emptying first keeps Add from throwing on keys already present; a currency listed twice
		// in AllCurrencies would still make Add throw.
		base.Clear ();
		foreach (InGameCurrencies currency in MoneyManager.AllCurrencies) 
		{
			Add (currency, 0);
		}
	}
}
