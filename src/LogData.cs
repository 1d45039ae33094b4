using System;

public enum BFLogType
{
    Normal,
    Network,
    Error,
    Exception
}

/// <summary>A log entry; time is local time in the "u" format without its trailing 'Z'.</summary>
[Serializable]
public class LogData
{
    public string data;
    public BFLogType type;
    public string time;

    public LogData(string data, BFLogType type)
    {
        this.data = data;
        this.type = type;
        time = DateTime.Now.ToString("u");
        time = time.Remove(time.Length - 1);
    }
}
