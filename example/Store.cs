using System;
using System.Collections.Generic;

/// <summary>
/// Stand-in for the app store's billing service, which is not rebuilt: it reports each coin
/// pack's price by name, and every purchase asked of it is answered unpaid.
/// </summary>
public static class Store
{
    public static readonly Dictionary<string, string> prices = new Dictionary<string, string>
    {
        ["CoinPack1"] = "$0.99",
        ["CoinPack2"] = "$2.99",
        ["CoinPack3"] = "$4.99"
    };

    public static void Purchase(string pack)
    {
        Console.WriteLine("Store: " + pack + " was not paid; no coins are credited");
    }
}
