/*
 * Receives string messages on a GameObject that must be named ZalteVoSystem. It forwards each
 * through MessageDispatcher under the matching NativeMessageNames constant. The socket handlers
 * first parse their text as an int, so non-numeric text throws FormatException before any
 * broadcast.
 */
using System;
using UnityEngine;
using ZalteVo;

namespace ZalteVo
{
	public class NativeMessageListener : MonoBehaviour
	{
		static public NativeMessageListener instance{ get; private set; }

		void Awake()
		{
			// The object must be named ZalteVoSystem; any other name throws here.
			if (name != "ZalteVoSystem")
				throw new Exception (string.Format ("{0} is wrong name. Please change name to: ZalteVoSystem", name));

			// Each Awake replaces instance, so the object awakened most recently wins.
			instance = this;
		}

		#region Web Socket

		void __OnWebSocketOpen(string data)
		{
			MessageDispatcher.Broadcast<int> (NativeMessageNames.OnWebSocketOpen, Int32.Parse (data));
		}

		void __OnWebSocketClose(string data)
		{
			MessageDispatcher.Broadcast<int> (NativeMessageNames.OnWebSocketClose, Int32.Parse (data));
		}

		#endregion


		#region NSUserDefaults

		void __OnDBGetRecord(string dataJson)
		{
			MessageDispatcher.Broadcast<string> (NativeMessageNames.OnDBGetRecord, dataJson);
		}

		#endregion

        #region LN

        void __OnLocalNotificationReceived(string data)
        {
            MessageDispatcher.Broadcast<string> (NativeMessageNames.OnLocalNotificationReceived, data);
        }
        #endregion
    }
}
