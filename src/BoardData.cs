using System;
using System.Collections.Generic;

public enum BoardType
{
    Notice = 0,
    Suggest = 1
}

/// <summary>A message-board entry: a notice, or the player's suggestion with its reply.</summary>
[Serializable]
public class BoardData
{
    public int id;
    public BoardType boardType;
    public string content = "";
    public string createDate;
    public string reply;
    public string replyDate;
    public bool userSeen;
}

[Serializable]
public class BoardResponse : HttpResponse
{
    public List<BoardData> boardDatas;
}
