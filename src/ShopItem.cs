using System;
using System.Collections.Generic;

/// <summary>One shop entry; value is the amount, or the chest type for chest items.</summary>
[Serializable]
public class ShopItem
{
    public int id;
    public BFShopContentType itemType;
    public int value;
    public int bonus;
    public int price;
    public string description;
    public string IAPid;
    public bool item_enable = true;
    public ChestData chestData;
}

/// <summary>What a chest holds at least: gold and gun cards.</summary>
[Serializable]
public class ChestData
{
    public int min_gold;
    public List<CardChestData> guns;
}

/// <summary>A gun card of a chest: the gun id and the least count, both as numeric text.</summary>
[Serializable]
public class CardChestData
{
    public string gun;
    public string min;
}

[Serializable]
public class ShopDataResponse : HttpResponse
{
    public BFShopContentType shopType;
    public bool isEvent;
    public List<ShopItem> shopItems;
}

/// <summary>The buyer's totals after a purchase or gift.</summary>
[Serializable]
public class PurchaseResponse : HttpResponse
{
    public long gold;
    public long ruby;
    public int heart;
}
