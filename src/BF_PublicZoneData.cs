using System;

[Serializable]
public class BF_PublicZoneData
{
}
