using System.Collections.Generic;

/// <summary>
/// The room joined last, as the room server's pushes tell it: who sits where and whether it started.
/// </summary>
public class FHRoomOnlinePlay
{
    public List<OnlineUser> users = new List<OnlineUser>();
    public bool started;

    /// <summary>Puts the user in its seat (joined) or empties the seat.</summary>
    public void Seat(OnlineUser user, bool joined, bool started)
    {
        users.RemoveAll(u => u.location == user.location);
        if (joined)
            users.Add(user);
        this.started = started;
    }
}
