/*
 * Persists objects as JSON strings in PlayerPrefs, using JsonUtility in both directions. Keys
 * default to the full name of the object's type, so Save(obj) matches Load<T>() or LoadOverwrite
 * only when the types are identical.
 */
using System;
using UnityEngine;

namespace ZalteVo.Data
{
	public static class DataStorage
	{
		public static void Save( string key , System.Object obj )
		{
			var paramsJson = JsonUtility.ToJson( obj );
			PlayerPrefs.SetString( key , paramsJson );

			// Flushes PlayerPrefs to disk on every save.
			PlayerPrefs.Save();
		}

		public static void Save(System.Object obj)
		{
			var objType = obj.GetType();
			Save(objType.FullName , obj);
		}

		public static void LoadOverwrite(System.Object obj)
		{
			var paramsJson = PlayerPrefs.GetString( obj.GetType().FullName , string.Empty );

			if (string.IsNullOrEmpty(paramsJson))
			{
				// With no stored data, the object keeps its current field values.
				return;
			}

			JsonUtility.FromJsonOverwrite(paramsJson, obj);
		}

		public static T Load<T>()
		{
			string key = typeof( T ).FullName;
			return Load<T>( key );
		}

		public static bool Exist<T>()
		{
			string key = typeof( T ).FullName;
			return PlayerPrefs.HasKey( key );
		}

		public static T Load<T>( string key )
		{
			var paramsJson = string.Empty;

			paramsJson = PlayerPrefs.GetString( key , string.Empty );

			Debug.LogWarning("load value :" + key + "===" + paramsJson);

			if (string.IsNullOrEmpty(paramsJson))
			{
				// A missing key and a stored empty string both yield default(T).
				return default(T);
			}

			return  JsonUtility.FromJson<T>(paramsJson);
		}
	}
}
