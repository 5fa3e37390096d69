/*
 * Stores a Currency's coin count in PlayerPrefs under one key and reads it back into a new
 * Currency.
 */
using UnityEngine;

public static class SaveLoad
{
    public static void SaveCoins(Currency currency)
    {
        PlayerPrefs.SetInt("Coins", currency.coins);
    }

    // 0 coins when none were saved
    public static Currency LoadCoins()
    {
        Currency currency = new Currency();
        currency.coins = PlayerPrefs.GetInt("Coins", 0);
        return currency;
    }
}
