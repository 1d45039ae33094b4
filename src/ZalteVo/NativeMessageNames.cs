/*
 * Message names that NativeMessageListener broadcasts under; listeners must register with the same
 * constants and argument types.
 */
using UnityEngine;

namespace ZalteVo
{
	public class NativeMessageNames
	{
		public const string OnWebSocketOpen = "Native_OnWebSocketOpen";
		public const string OnWebSocketClose = "Native_OnWebSocketClose";
		public const string OnDBGetRecord = "Native_OnDBGetRecord";
        public const string OnLocalNotificationReceived = "Native_OnLocalNotificationReceived";	
	}
}
