/*
 * Serializable containers for a coin balance and a product list; each product carries a name,
 * type, coin cost and optional string attributes.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Currency
{
    public int coins;
}
[System.Serializable]
public class Purchases
{
    public List<Product> products;
}

[System.Serializable]
public class Product
{
    public string name;
    public string type;
    public int cost;            //How many coins it costs this is stored with the data
    public Dictionary<string, string> attributes;

    #region constructor
    /// <summary>
    /// Leaves attributes null, so readers must check it before any lookup.
    /// </summary>
    public Product(string name, string type, int cost)
    {
        this.name = name;
        this.type = type;
        this.cost = cost;
    }

    public Product(string name, string type, int cost, string attribKey, string attribValue)
    {
        this.name = name;
        this.type = type;
        this.cost = cost;
        // Starts a new dictionary holding exactly one pair; a null key makes Add throw.
        attributes = new Dictionary<string, string>();
        attributes.Add(attribKey, attribValue);
    }
    #endregion constructor
}
