/*
 * Holds a Java object of the given class and the Unity player's current activity, and runs static
 * Java methods of that class on the Android UI thread. Dispose releases both Java references.
 */
using UnityEngine;
using System;

namespace ZalteVo
{
    public class AndroidMessageSender : IDisposable
    {
        AndroidJavaObject m_CurrentActivity;
        AndroidJavaObject m_Bridge;

        public AndroidMessageSender(string className)
        {
            m_Bridge = new AndroidJavaObject(className);
            m_CurrentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").
                GetStatic<AndroidJavaObject>("currentActivity");
        }

        public void CallStatic(string method, params object[] args)
        {
            // Every call is logged at Error level with a timestamp.
            Log.Instance.WriteLog("call android native : " + method + "===" + DateTime.Now, BFLogType.Error);
            // runOnUiThread queues the call, so CallStatic returns before the Java method runs and
            // cannot return its result.
            m_CurrentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                m_Bridge.CallStatic(method, args);
            }));
        }

        public void Dispose()
        {
            m_Bridge.Dispose();
            m_CurrentActivity.Dispose();
        }
    }
}
