using System;
using System.Collections.Generic;

/// <summary>Base of every game server reply: resultCode 200 means success.</summary>
[Serializable]
public class HttpResponse
{
    public int resultCode;
}

[Serializable]
public class RegisterResponse : HttpResponse
{
    public bool registerSuccess;
}

[Serializable]
public class CheckNickNameResponse : HttpResponse
{
    public bool isAvail;
}

/// <summary>Game nicknames in the order of the Facebook ids sent ("" for none).</summary>
[Serializable]
public class NickNamesResponse : HttpResponse
{
    public List<string> nickNames;
}

/// <summary>Free gem: success when it was due; timeRemain is the seconds to the next one.</summary>
[Serializable]
public class GemResponse : HttpResponse
{
    public bool success;
    public double timeRemain;
}

/// <summary>An upgraded gun: its next level's gun id and the cards left.</summary>
[Serializable]
public class UpgradeGunResponse : HttpResponse
{
    public int gunID;
    public int gunCount;
}

[Serializable]
public class NoticeResponse : HttpResponse
{
    public List<string> notices;
}
