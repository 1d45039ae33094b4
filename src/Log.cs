/*
 * Keeps a short in-memory history of log messages in a lazily created shared instance, skips
 * repeats, and forwards error and exception entries to a server log request. ShowLog reads the
 * history back as text filtered by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Log
{
    private static object LOCK;
    private const string BUILD_KEY = "build_version";
    private static Log instance;

    private List<LogData> errorLog = new List<LogData>();

    public Log() { }

    public static Log Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Log();
            }
            return instance;
        }
    }

    static Action<bool> abg;

    public void WriteLog(string data, BFLogType logtype = BFLogType.Network)
    {
        try
        {
            // Trimming happens before the new entry is added, so the list holds at most 31
            // entries: at 31 the oldest is removed and the newcomer brings it back to 31.
            if (errorLog.Count > 30)
            {
                errorLog.RemoveAt(0);
            }
            string time = DateTime.Now.ToString("u");
            // The universal sortable format ends with a Z marker, which is removed so only the
            // date and the time to the second remain.
            time = time.Remove(time.Length - 1);

            // The same text within the same second is skipped.
            LogData log = errorLog.Find(l => l.time.Equals(time) && l.data.Equals(data));
            if (log != null)
            {
                if (log.data.Equals(data)) return;
            }

            log = new LogData(data, logtype);
            if (log.type == BFLogType.Error || log.type == BFLogType.Exception)
            {
                // A failure to send is only logged as a warning; the entry is still stored in the
                // history.
                try
                {
                    FHHttpClient.UtilityRequest.RequestSendLog(log, result => { });
                }
                catch (Exception ex)
                {
                    Debug.LogWarning("send log error: " + log + "=== " + ex);
                }
            }
            errorLog.Add(log);
        }
        catch (Exception ex)
        {
            Debug.LogWarning("write log error :" + ex.Message);
        }
    }
    public string ShowLog(BFLogType logType)
    {
        string log = string.Empty;
        for (int i = 0; i < errorLog.Count; i++)
        {
            LogData l = errorLog[i];
            if (l.type == logType)
            {
                // Matching entries are joined oldest first, one per line.
                log += "++ At " + l.time + " : type : " + l.type + " === : " + l.data + "\n";
            }
        }
        return log;
    }
}
