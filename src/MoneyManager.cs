using System;

/// <summary>
/// Singleton that holds the player's wallet, one balance a currency.
/// </summary>
public class MoneyManager
{
    /// <summary>
    /// Declared before the instance, which needs it to fill its wallet.
    /// </summary>
    public static readonly InGameCurrencies[] AllCurrencies = (InGameCurrencies[])Enum.GetValues(typeof(InGameCurrencies));
    private static MoneyManager instance = new MoneyManager();
    private InGameCurrenciesList wallet;

    private MoneyManager()
    {
        wallet = new InGameCurrenciesList();
    }

    public static MoneyManager Instance
    {
        get
        {
            return instance;
        }
    }

    public int Coins
    {
        get
        {
            return wallet[InGameCurrencies.Coins];
        }
        set
        {
            wallet[InGameCurrencies.Coins] = value;
        }
    }
}
