using UnityEngine;

namespace ZalteVo
{
    /// <summary>
    /// Kept across scenes; runs CoroutineManager's coroutines and its per-frame callbacks, and
    /// carries the NativeMessageListener that native code sends to.
    /// </summary>
    public class ZalteVoSystem : SingletonMono<ZalteVoSystem>
    {
        protected override bool keepAcrossScenes
        {
            get { return true; }
        }

        protected override void Awake()
        {
            base.Awake();
            if (instance == this) gameObject.AddComponent<NativeMessageListener>();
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
