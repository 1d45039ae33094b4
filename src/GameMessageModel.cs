/*
 * Serializable record of an id, a name and a gold amount.
 */
using System;

[Serializable]
public class GameMessageModel
{
    public int id;
    public string name;
    public long gold;
}
