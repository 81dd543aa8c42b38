/*
 * Holds one character's current stats, their caps, both prices, name and ownership text.
 * DataManager builds these from the character file and serializes the list back with JsonMapper,
 * so the public field names are the saved JSON keys.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterList
{
    public int ID;
    public int Health;
    public int Attack;
    public int Critical;
    public string Possession;
    public int PriceJewel;
    public int PriceCoin;
    public int MaxHealth;
    public int MaxAttack;
    public int MaxCritical;
    public string ChrName;

    /// <summary>
    /// The parameter order puts priceCoin before priceJewel, unlike the field order. Possession is
    /// free text, and DataManager.PurchaseCharacter sets it to KEEP.
    /// </summary>
    public CharacterList(int id, int health, int attack, int critical, string isPossession, int priceCoin, int priceJewel, int maxHealth, int maxAttack, int maxCritical, string chrName)
    {
        ID = id;
        Health = health;
        Attack = attack;
        Critical = critical;
        Possession = isPossession;
        PriceCoin = priceCoin;
        PriceJewel = priceJewel;

        MaxHealth = maxHealth;
        MaxAttack = maxAttack;
        MaxCritical = maxCritical;

        ChrName = chrName;
    }
}
