/*
 * Loads assets from one AssetBundle and reports on the asynchronous loads still pending. Load with
 * a callback starts an async request and records it. It then starts a coroutine that waits for the
 * request, passes the asset to the callback and drops the request, so isDone and progress reflect
 * only unfinished requests. The synchronous Load skips that tracking entirely.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZalteVo.Loader
{
    public class AssetLoader : IStatusLoader, IDisposable
    {
        AssetBundle m_AssetBundle;

        List<AssetBundleRequest> m_AssetBundleRequests;

        public AssetLoader(AssetBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
            m_AssetBundleRequests = new List<AssetBundleRequest>();
        }

        #region IStatusLoader

        /// <summary>
        /// True when no tracked request is still running, including when none are tracked.
        /// </summary>
        public bool isDone
        {
            get
            {
                if( m_AssetBundleRequests != null )
                {
                    foreach (AssetBundleRequest abr in m_AssetBundleRequests) {
                        if( abr.isDone == false )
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

                if (m_AssetBundleRequests != null && m_AssetBundleRequests.Count > 0)
                {
                    foreach (AssetBundleRequest abr in m_AssetBundleRequests) {
                            currentProgress += abr.progress;
                    }

                    // Mean of pending requests' progress; with an empty list the result is 0.
                    return currentProgress / m_AssetBundleRequests.Count;
                }

                return 0f;
            }
        }

        #endregion IStatusLoader

        public void Load<T>( string assetName , Action<T> callback )
            where T : UnityEngine.Object
        {
            var assetBundleRequest = m_AssetBundle.LoadAssetAsync<T>( assetName );
            // The request is recorded before the coroutine starts, so isDone turns false in the
            // same call.
            m_AssetBundleRequests.Add(assetBundleRequest);

            CoroutineManager.StartCoroutine(LoadingAssetEnumerator(assetBundleRequest, callback));
        }

        public T Load<T>(string assetName)
            where T : UnityEngine.Object
        {
            return m_AssetBundle.LoadAsset<T>(assetName);
        }

        IEnumerator LoadingAssetEnumerator<T>(AssetBundleRequest assetBundleRequest, Action<T> callback)
            where T : UnityEngine.Object
        {
            while (false == assetBundleRequest.isDone)
            {
                yield return null;
            }

            if( callback != null )
            {
                // The asset is cast with 'as', so an asset that is not a T reaches the callback as
                // null.
                callback(assetBundleRequest.asset as T);
            }

            m_AssetBundleRequests.Remove(assetBundleRequest);
        }

        public void Dispose()
        {
            // Only forgets the tracked requests: their coroutines still run and still call back,
            // and the AssetBundle stays loaded.
            m_AssetBundleRequests.RemoveRange(0, m_AssetBundleRequests.Count);
        }
    }
}
