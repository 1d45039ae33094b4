using System;

[Serializable]
public class PublicRoomData
{
    public int id;
    public int zoneId;
    public int players;
    public int maxPlayers;
    public bool started;
}
