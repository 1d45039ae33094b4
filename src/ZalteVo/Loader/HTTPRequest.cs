/*
 * Wraps one URL in a coroutine-driven UnityWebRequest for a GET with query parameters or a form
 * POST. The response goes to whichever text or byte callback the constructor received. Get and
 * Post only start a coroutine through CoroutineManager. That coroutine builds the request and
 * waits for it; on success it calls the callbacks, and on failure it logs the error and calls
 * onError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace ZalteVo.Loader
{
	public class HTTPRequest
	{
        /// <summary>
        /// Each constructor copies this into onError, so a later change affects only requests
        /// constructed afterwards.
        /// </summary>
        public static Action<string> defaultErrorHandler;
		
		UnityWebRequest m_WWW;
		readonly string m_Url;
		readonly Action<string> m_TextResponseCallback;
		readonly Action<byte[]> m_ByteResponseCallback;

		public Action<string> onError;

		public HTTPRequest(string url)
		{
            onError = defaultErrorHandler;
			m_Url = url;
		}

		public HTTPRequest(string url , Action<string> callback)
		{
            onError = defaultErrorHandler;
			m_Url = url;
			m_TextResponseCallback = callback;
		}

		public HTTPRequest(string url , Action<byte[]> callback)
		{
            onError = defaultErrorHandler;
			m_Url = url;
			m_ByteResponseCallback = callback;
		}

		public void Get(IEnumerable<KeyValuePair<string , string>> data = null , IEnumerable<KeyValuePair<string , string>> headers = null)
		{			
			CoroutineManager.StartCoroutine( GetEnumerator( m_Url , data , headers ) );
		}

		public void Post( IEnumerable<KeyValuePair<string , string>> data = null , IEnumerable<KeyValuePair<string , string>> headers = null)
		{
			CoroutineManager.StartCoroutine( PostEnumerator( m_Url , data , headers ) );
		}

		IEnumerator GetEnumerator(string url , IEnumerable<KeyValuePair<string , string>> data , IEnumerable<KeyValuePair<string , string>> headers  )
		{  
			// The query suffix starts with '&' when the URL already has a query, else with '?'.
			// Each pair is escaped and followed by '&'. For example, data a=1 and b="x y" on a URL
			// without '?' gives "?a=1&b=x%20y&". Null data drops the suffix entirely, while empty
			// data leaves just the separator.
			string urlParams = url.Contains("?") ? "&" : "?";

			if(data != null)
			{
				foreach (var param in data) {
					urlParams += string.Format("{0}={1}&" , Uri.EscapeDataString(param.Key) , Uri.EscapeDataString(param.Value));
				}
			}
			else
			{
				urlParams = string.Empty;
			}

			if( headers != null )
			{
				m_WWW = UnityWebRequest.Get(url + urlParams);
				foreach (var header in headers) {
					m_WWW.SetRequestHeader(header.Key , header.Value);
				}
			}
			else
			{
				m_WWW = UnityWebRequest.Get(url + urlParams);
			}


			yield return m_WWW.Send();
			
			// isError reports system errors such as failed connections. An HTTP error status alone
			// does not set it, so such responses still reach the callbacks.
			if(m_WWW.isError)
			{
				UnityEngine.Debug.LogError(m_WWW.error);

				if( onError != null )
				{
					onError(m_WWW.error);
				}
				// On error the callbacks are skipped and the request is disposed.
				m_WWW.Dispose();
				yield break;
			}

			// Both callbacks would fire if both were set, but each constructor sets at most one.
			if( m_TextResponseCallback != null )
			{
				m_TextResponseCallback( m_WWW.downloadHandler.text );
			}

			if( m_ByteResponseCallback != null )
			{
				m_ByteResponseCallback( m_WWW.downloadHandler.data );
			}
			
			m_WWW.Dispose();
		} 

		IEnumerator PostEnumerator(string url , IEnumerable<KeyValuePair<string , string>> data , IEnumerable<KeyValuePair<string , string>> headers)
		{  
			var form = new UnityEngine.WWWForm();

			if(data != null)
			{
				foreach (var param in data) {
					// A null value is sent as an empty field, so its key is still posted.
					if( param.Value != null )
					{
						form.AddField(param.Key , param.Value );
					}
					else
					{
						form.AddField(param.Key , string.Empty );
					}
				}
			}
			
			m_WWW = UnityWebRequest.Post(url , form);

			if( headers != null )
			{
				foreach (var header in headers) {
					m_WWW.SetRequestHeader(header.Key , header.Value);
				}
			}

			yield return m_WWW.Send();

			if(m_WWW.isError)
			{
				UnityEngine.Debug.LogError(m_WWW.error);

				if( onError != null )
				{
					onError(m_WWW.error);
				}
				m_WWW.Dispose();
				yield break;
			}
			
			if( m_TextResponseCallback != null )
			{
				m_TextResponseCallback( m_WWW.downloadHandler.text );
			}

			if( m_ByteResponseCallback != null )
			{
				m_ByteResponseCallback( m_WWW.downloadHandler.data );
			}
			
			m_WWW.Dispose();
		} 
	}
}
