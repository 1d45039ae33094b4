using System;

/// <summary>
/// Seat record of a player in an online room.
/// </summary>
[Serializable]
public class OnlineUser
{
    public string uid;
    public int location;
    public string name;
}
