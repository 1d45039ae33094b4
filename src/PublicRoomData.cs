using System;

[Serializable]
public class PublicRoomData
{
}
