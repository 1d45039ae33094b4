using System;
using System.Collections.Generic;

/// <summary>A gift waiting in the gift box.</summary>
[Serializable]
public class BoxItemInfo
{
    public int id;
    public BoxType type;
    public long value;
    public double expireTime;
}

[Serializable]
public class BoxItemInfoResponse : HttpResponse
{
    public List<BoxItemInfo> listItem;
}

[Serializable]
public class TotalGiftResponse : HttpResponse
{
    public int total;
}

/// <summary>The account's totals after a gift is taken; a chest gift also carries what it gives.</summary>
[Serializable]
public class ReceiveGiftResponse : HttpResponse
{
    public long gold;
    public long ruby;
    public int heart;
    public ChestItemData chest;
}

/// <summary>What an opened chest gives: gold first, then the gun cards.</summary>
[Serializable]
public class ChestItemData
{
    public BoxType boxType;
    public long gold;
    public List<GunChestData> gunChestDatas;
}
