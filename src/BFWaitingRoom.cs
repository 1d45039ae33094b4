using System.Collections.Generic;
using UnityEngine;

public class Request_BF_GetZones : BaseRequest
{
    public string UID;

    public Request_BF_GetZones(string uid)
    {
        this.type = 102;
        UID = uid;
    }
}
public class Response_BF_GetZones : BaseResponse
{
    public List<BF_PublicZoneData> zones;
}

public class Request_BF_GetRooms : BaseRequest
{
    public string deviceId;

    public int zoneId;
    public string uid;
    public string sig;
    /// <summary>
    /// The signature and device id are read from the profile and device when
    /// the request is built, so the profile must already hold sig.
    /// </summary>
    public Request_BF_GetRooms(string uid, int zoneId)
    {
        Debug.LogWarning("uid : " + uid);
        sig = SingletonMono<FHPlayerProfile>.instance.sig;
        this.type = 103;
        deviceId = SystemHelper.deviceUniqueID;
        this.uid = uid;
        this.zoneId = zoneId;
        Debug.LogWarning("request room id :" + type + "===" + deviceId + "=== " + zoneId);
    }
}
public class Response_BF_GetRooms : BaseResponse
{
    public bool result;
}

public class Request_BF_InWaitingRoom : BaseRequest
{
    public int zoneId;

    /// <summary>
    /// No uid or signature is sent with this request.
    /// </summary>
    public Request_BF_InWaitingRoom(int zoneId)
    {
        this.type = 104;
        this.zoneId = zoneId;
    }
}
public class Response_BF_InWaitingRoom : BaseResponse
{
    public bool result;

}
