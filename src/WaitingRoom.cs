/*
 * Room call shapes: Request_Rooms (type 12) sends a UID and gets a room list plus a positions
 * string, and Request_JoinWaittingRoom (type 20) returns a bool result.
 */
using System.Collections.Generic;
using UnityEngine;

public class Request_Rooms : BaseRequest
{
    public string UID;

    public Request_Rooms(string uid)
    {
        this.type = 12;
        UID = uid;
    }
}
public class Response_Rooms : BaseResponse
{
    public List<PublicRoomData> rooms;
    public string positions;
}

public class Request_JoinWaittingRoom : BaseRequest
{
    public string UID;

    public Request_JoinWaittingRoom(string uid)
    {
        this.type = 20;
        UID = uid;
    }
}
public class Response_JoinWaittingRoom : BaseResponse
{
    public bool result;

}
