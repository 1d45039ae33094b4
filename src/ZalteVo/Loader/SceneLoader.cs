/*
 * Starts scene loads through SceneManager: either several scenes added to those already open, or
 * one scene replacing them. The current batch of AsyncOperations serves as its status. A new load
 * is ignored while any operation of the previous batch is unfinished; otherwise the list is
 * cleared and refilled. An optional callback is polled once per frame by a coroutine until the
 * batch finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZalteVo.Loader
{
    public class SceneLoader : IStatusLoader
    {
        List<AsyncOperation> m_AsyncOperations;

        public SceneLoader()
        {
            m_AsyncOperations = new List<AsyncOperation>();
        }

        public bool isDone
        {
            get
            {
                if (m_AsyncOperations != null)
                {
                    foreach (var ao in m_AsyncOperations)
                    {
                        if (ao.isDone == false)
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

                if (m_AsyncOperations != null && m_AsyncOperations.Count > 0)
                {
                    foreach (var ao in m_AsyncOperations)
                    {
                        currentProgress += ao.progress;
                    }

                    return currentProgress / m_AsyncOperations.Count;
                }

                return 0f;
            }
        }

        public void LoadLevelAdditive(string levelName , Action<float , bool> callback = null)
        {
            LoadLevelAdditive(new string[] { levelName }, callback);
        }

        public void LoadLevelAdditive(IEnumerable<string> levelNames, Action<float, bool> callback = null)
        {
            // Returns without loading and without calling the callback while an earlier batch is
            // still running.
            if (isDone == false)
            {
                return;
            }

            m_AsyncOperations.Clear();         

            foreach (var levelName in levelNames)
            {
                // All scenes start loading in the same call, and progress averages over all of
                // them.
                var ao = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
                m_AsyncOperations.Add(ao);
            }

            // 파일의 로딩 상태를 체크 
            if (callback != null )
            {
                CoroutineManager.StartCoroutine(LoadingLevelEnumerator(callback));
            }
        }

        public void LoadLevel(string fileName)
        {
            LoadLevel(fileName, null);
        }

        public void LoadLevel(string fileName, Action<float, bool> callback)
        {
            if( isDone == false )
            {
                return;
            }

            m_AsyncOperations.Clear();

            // Single mode unloads the open scenes once this one has loaded.
            var ao = SceneManager.LoadSceneAsync(fileName, LoadSceneMode.Single);
            m_AsyncOperations.Add(ao);

            // 파일의 로딩 상태를 체크 
            if (callback != null )
            {
                CoroutineManager.StartCoroutine(LoadingLevelEnumerator(callback));
            }
        }

        /// <summary>
        /// Calls back every frame with the current progress and false, then once more with the
        /// final progress and true. The callback therefore always receives a completion call.
        /// </summary>
        IEnumerator LoadingLevelEnumerator(Action<float, bool> callback)
        {    
            while( isDone == false)
            {
                callback(progress, isDone);
                yield return null;
            }

            callback(progress, isDone);
        }
    }
}
