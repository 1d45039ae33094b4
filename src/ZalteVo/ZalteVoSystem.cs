using UnityEngine;

namespace ZalteVo
{
    /// <summary>
    /// Kept across scenes; runs CoroutineManager's coroutines and its per-frame callbacks.
    /// </summary>
    public class ZalteVoSystem : SingletonMono<ZalteVoSystem>
    {
        protected override bool keepAcrossScenes
        {
            get { return true; }
        }

        void Update()
        {
            if (CoroutineManager.onMainUpdate != null) CoroutineManager.onMainUpdate();
        }

        void FixedUpdate()
        {
            if (CoroutineManager.onMainFixedUpdate != null) CoroutineManager.onMainFixedUpdate();
        }
    }
}
