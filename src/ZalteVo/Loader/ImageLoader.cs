/*
 * Downloads images as textures over UnityWebRequest and tracks every request it starts, so isDone
 * and progress describe all of them together. Load starts a coroutine that sends the request,
 * reports failures through onError, and hands a successful texture to the callback. Requests stay
 * in the list after finishing; only Dispose releases and removes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace ZalteVo.Loader
{
    public class ImageLoader : IStatusLoader, IDisposable
    {
        List<UnityWebRequest> m_WWWs;

        public Action<string> onError;

        public ImageLoader()
        {
            m_WWWs = new List<UnityWebRequest>();
        }

        public bool isDone
        {
            get
            {
                if (m_WWWs != null)
                {
                    foreach (UnityWebRequest www in m_WWWs)
                    {
                        if (www.isDone == false)
                        {
                            return false;
                        }
                    }

                    return true;
                }

                return true;
            }
        }

        public float progress
        {
            get
            {
                var currentProgress = 0f;

                if (m_WWWs != null && m_WWWs.Count > 0)
                {
                    foreach (UnityWebRequest www in m_WWWs)
                    {
                        currentProgress += www.downloadProgress;
                    }

                    // This is the mean download progress, with finished requests counting as 1.
                    // For example, two requests at 1 and 0.5 give 0.75.
                    return currentProgress / m_WWWs.Count;
                }

                return 0f;
            }
        }

        public void Load(string imgURL , Action<Texture> callback)
        {
            CoroutineManager.StartCoroutine(LoadImgEnumerator(imgURL, callback));
        }

        IEnumerator LoadImgEnumerator( string imgURL , Action<Texture> callback )
        {
            UnityWebRequest www = UnityWebRequest.GetTexture(imgURL);

            m_WWWs.Add(www);

            yield return www.Send();

            if (www.isError)
            {
                UnityEngine.Debug.LogError(www.error);

                if (onError != null)
                {
                    onError(www.error);
                }
                yield break;
            }

            if (callback != null)
            {
                // The texture is decoded only when a callback exists, and a null texture skips the
                // callback without calling onError.
                var texture = DownloadHandlerTexture.GetContent(www);

                if( texture != null )
                {
                    callback(texture);
                }
            }
        }

        public void Dispose()
        {
            // Walks backwards so that removing the current item does not shift entries still to be
            // visited.
            for (int i = m_WWWs.Count - 1; i >= 0; i--)
            {
                var www = m_WWWs[i]; 
                www.Dispose();
                m_WWWs.Remove(www);
            }
        }
    }
}
