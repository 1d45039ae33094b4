using System;

/// <summary>A zone of the online lobby: its bet, the gold needed to enter, the seats a table has and the players in it.</summary>
[Serializable]
public class BF_PublicZoneData
{
    public int id;
    public string name;
    public long bet;
    public long minGold;
    public int maxPlayers;
    public int players;
}
