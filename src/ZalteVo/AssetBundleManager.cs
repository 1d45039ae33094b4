/*
 * Downloads Unity asset bundles from a versioned server and keeps the loaded ones in a shared
 * name-to-bundle map. Init first fetches a version string and builds the base URL from the root,
 * that version and the platform name. It then downloads the platform-named manifest bundle, and
 * only after that completes is isInitialized set and the load methods accepted. Load requests
 * become AssetBundleLoader objects queued in s_Loaders. A single coroutine works through that
 * queue front to back: it starts each loader's downloads, polls it each frame and copies its
 * bundles into the map when done. Variant remapping and dependency expansion both read the
 * manifest, so they only happen once it has been loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ZalteVo.Loader;
using UnityEngine.Networking;
using System.Linq;

namespace ZalteVo
{
	public static class AssetBundleManager
	{
		/// <summary>
		/// Copied into each queued loader when it is created, so it receives every failed
		/// download's error text; the loading loop also raises it with a fixed message when it
		/// stops on a failed loader.
		/// </summary>
		public static Action<string> onLoadingError;
        /// <summary>
        /// Assigned to the version request and the manifest loader, so Init failures report here;
        /// s_OnInitCompleted is only called on the success path.
        /// </summary>
        public static Action<string> onInitError;
        /// <summary>
        /// Raised when a load request finds every name already loaded, and when the loading loop
        /// empties its queue without an error.
        /// </summary>
        public static Action onFinish;

		/// <summary>
		/// Queue of pending load requests; only the front entry is worked on by the loading loop,
		/// the rest wait.
		/// </summary>
		static List<AssetBundleLoader> s_Loaders = new List<AssetBundleLoader>();
		/// <summary>
		/// Finished bundles keyed by their download name, which is the variant-remapped name;
		/// filled only by the loading loop and StopCurrentLoaders.
		/// </summary>
		static Dictionary<string, AssetBundle> s_LoadedAssetBundles = new Dictionary<string, AssetBundle>();

		// The AssetBundleManifest object of the loaded AssetBundle
		static AssetBundleManifest s_AssetBundleManifest = null;

		/// <summary>
		/// Variant names in preference order; RemapVariantName treats a lower index as a better
		/// match.
		/// </summary>
		public static string[] activeVariants { get; set; }

        /// <summary>
        /// Set once the manifest asset has been read; the load methods refuse to run before that.
        /// </summary>
        public static bool isInitialized { get; private set; }

        /// <summary>
        /// Root URL, version and platform name, ending in a slash, so a bundle URL is this plus the
        /// bundle name.
        /// </summary>
        public static string baseDownloadingURL { get; private set; }

        /// <summary>
        /// Handle of the running queue coroutine, or null when none runs; TryStartLoadingLoop
        /// checks it to keep a single loop.
        /// </summary>
        static Coroutine s_LoadingLoop;

        /// <summary>
        /// Stored before the URL check, so a later Init call replaces the callback of an earlier
        /// one.
        /// </summary>
        static Action s_OnInitCompleted;

        public static void Init( Action onInitCompleted)
        {
            Init(ZalteVoSettings.instance.assetBundleURL, onInitCompleted);
        }

        public static void Init(string rootAssetBundleURL, Action onInitCompleted)
        {
            s_OnInitCompleted = onInitCompleted;
            // An empty URL only logs; isInitialized stays false and the stored callback is not
            // called.
            if (string.IsNullOrEmpty(rootAssetBundleURL))
            {
                Debug.LogError("AssetBundle Server URL could not be found.");
                return;
            }
            // The base URL is formatted as root/version/platform/, so a trailing slash would
            // double: with root "host/ab/" and version "3" the result would start "host/ab//3/"
            // instead of "host/ab/3/".
            if (rootAssetBundleURL.EndsWith("/"))
            {
                rootAssetBundleURL = rootAssetBundleURL.Remove(rootAssetBundleURL.Length - 1, 1);
            }
            GetBaseDownloadingURL(rootAssetBundleURL, delegate(string baseDownloadingURL)
            {
                AssetBundleManager.baseDownloadingURL = baseDownloadingURL;
                LoadAssetBundleManifest();
            });
        }
        /// <summary>
        /// Fetches the version text from the URL VersionInfo derives from the root and passes the
        /// finished base URL to the callback; the text is trimmed so a trailing newline does not
        /// end up in the path.
        /// </summary>
        static void GetBaseDownloadingURL(string rootAssetBundleURL, Action<string> callback)
        {
            new HTTPRequest(VersionInfo.GetVersionHostUrl(rootAssetBundleURL),
             delegate (string text) {
                string version = text.Trim();
                string url = string.Format("{0}/{1}/{2}/", rootAssetBundleURL, version, ZalteVoSettings.GetPlatformName());

                if (callback != null) callback(url);
            }) { onError = onInitError }.Get();
        }

        /// <summary>
        /// Downloads the bundle named after the platform without the cache, then reads its
        /// AssetBundleManifest asset. The manifest is still null here, so the loader's Load uses
        /// the name as given with no remapping or dependencies. This loader is not queued in
        /// s_Loaders; it runs its own download coroutine.
        /// </summary>
        static void LoadAssetBundleManifest()
        {
            var loader = new AssetBundleLoader(ZalteVoSettings.GetPlatformName(), false);
            loader.onError = onInitError;
            loader.Load(delegate (string bundleName, AssetBundle bundle)
            {        
                var assetLoader = new AssetLoader(bundle);
                assetLoader.Load<AssetBundleManifest>("AssetBundleManifest", delegate (AssetBundleManifest result)
                {
                    s_AssetBundleManifest = result;
                    loader.Dispose();
                    // Set only after the manifest field is assigned, so the load methods never see
                    // a null manifest once they pass their check.
                    isInitialized = true;
                    if(s_OnInitCompleted != null) s_OnInitCompleted();
                });
            });
        }

		// Get loaded AssetBundle, only return vaild object when all the dependencies are downloaded successfully.
		static public AssetBundle GetLoadedAssetBundle(string assetBundleName)
		{
			AssetBundle bundle = null;
			s_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
			// A miss on the exact name falls back to the variant-remapped name, e.g. "ui" finds a
			// bundle stored as "ui.hd"; the fallback reads the manifest, so it needs Init to have
			// completed.
			if (bundle == null)
			{
				// Try loading remapped variant
				s_LoadedAssetBundles.TryGetValue(RemapVariantName(assetBundleName), out bundle);
				if (bundle == null)
					return null;
			}
			return bundle;
		}

        static public SceneLoader GetSceneLoader()
        {
            return new SceneLoader();
        }
        /// <summary>
        /// Returns null rather than throwing when the bundle is not in the loaded map.
        /// </summary>
        static public AssetLoader GetAssetLoader(string assetBundleName)
        {
            AssetBundle bundle = GetLoadedAssetBundle(assetBundleName);
            if (bundle == null) return null;
            return new AssetLoader(bundle);
        }

        static public void LoadAllAssetBundles(Action<AssetBundleLoader> callback)
        {
            if (!isInitialized)
            {
                Debug.LogError("Please init before load assest bundle");
                return;
            }
            LoadAssetBundles(s_AssetBundleManifest.GetAllAssetBundles(), callback);
        }

        /// <summary>
        /// The callback becomes the new loader's progress callback, so it is called once per frame
        /// while that loader downloads, not once per bundle. When nothing needs loading it is never
        /// called and onFinish fires at once, even if other loaders are still queued.
        /// </summary>
        static public void LoadAssetBundles(IEnumerable<string> assetBundleNames, Action<AssetBundleLoader> callback)
        {
            if (!isInitialized)
            {
                Debug.LogError("Please init before load assest bundle");
                return;
            }
            List<string> needLoadAssetBundles = GetAssetBundlesNotLoaded(assetBundleNames);

            Debug.LogWarning("total asset : " + assetBundleNames.Count() + "=== not load :" + needLoadAssetBundles.Count);


            if (needLoadAssetBundles.Count == 0)
            {
                if (onFinish != null) onFinish();
            }
            else
            {

                // The loader gets the full list, not just the missing names; its Load skips names
                // already loaded at the moment it starts, which may be later than now.
                AssetBundleLoader loader = new AssetBundleLoader(assetBundleNames, true, callback);
                loader.onError = onLoadingError;
                s_Loaders.Add(loader);
                TryStartLoadingLoop();
            }
        }

        static public void LoadAssetBundle(string assetBundleName, Action<AssetBundleLoader> callback)
        {
            LoadAssetBundles(new string[] { assetBundleName }, callback);
        }

        /// <summary>
        /// Keeps input order and duplicates; a name counts as loaded only under its exact key, with
        /// no variant remapping.
        /// </summary>
        static public List<string> GetAssetBundlesNotLoaded(IEnumerable<string> assetBundleNames)
        {
            List<string> need = new List<string>();
            foreach (string name in assetBundleNames)
            {
                if (!IsLoaded(name))
                {
                    need.Add(name);
                }
            }
            return need;          
        }
        // A bundle stored as null (answered with an HTTP error, or refused by the engine) is not loaded.
        static bool IsLoaded(string assetBundleName)
        {
            AssetBundle bundle;
            return s_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle) && bundle != null;
        }
        /// <summary>
        /// Removes in place the names that some queued loader has among its requested names and
        /// returns the same list object; dependencies a loader pulls in are not counted. Walking
        /// backwards keeps the indices of unvisited entries valid after a removal.
        /// </summary>
        static public List<string> GetAssetBundlesNotLoading(List<string> notLoadAssetBundles)
        {
            for (int i = notLoadAssetBundles.Count - 1; i >= 0; i--)
            {
                for (int j = 0; j <= s_Loaders.Count - 1; j++)
                {
                    if (s_Loaders[j].assetBundleNames.Contains(notLoadAssetBundles[i]))
                    {
                        notLoadAssetBundles.Remove(notLoadAssetBundles[i]);
                        break;
                    }
                }
            }
            return notLoadAssetBundles;
        }

        /// <summary>
        /// Returns the requested names of the stopped loaders, not names of loaded packages. The
        /// running loop is stopped with them, so no onFinish follows. Bundles that finished before
        /// the stop are kept, as the engine loads no second copy of a bundle.
        /// </summary>
        static public List<string> StopCurrentLoaders()
        {
            if (s_LoadingLoop != null) CoroutineManager.StopCoroutine(s_LoadingLoop);
            s_LoadingLoop = null;
            List<string> stoppedAssetBundleNames = new List<string>();
            // Walked backwards because each loader is removed from the list inside the loop.
            for (int i = s_Loaders.Count - 1; i >= 0; i--)
            {
                AssetBundleLoader loader = s_Loaders[i];
                foreach (KeyValuePair<string, UnityWebRequest> elem in loader.WWWs)
                {
                    // Read before Dispose below disposes each request.
                    if (elem.Value.isDone && !elem.Value.isError) s_LoadedAssetBundles[elem.Key] = DownloadHandlerAssetBundle.GetContent(elem.Value);
                }
                loader.Dispose();
                stoppedAssetBundleNames.AddRange(loader.assetBundleNames);
                s_Loaders.Remove(loader);
            }
            return stoppedAssetBundleNames;

        }

        // Get dependent assetBundle names for the asset bundle.
        static string[] GetAllDependencies(string assetBundleName)
		{
            // The manifest returns plain dependency names, so each is remapped to the variant
            // chosen by activeVariants.
            string[] dependencies = s_AssetBundleManifest.GetAllDependencies(assetBundleName);
            for (var i = 0; i < dependencies.Length; i++)
                dependencies[i] = RemapVariantName(dependencies[i]);
            return dependencies;
		}
        // Parse the variant name from asset.variant format
		static string RemapVariantName(string assetBundleName)
		{
			string[] bundlesWithVariant = s_AssetBundleManifest.GetAllAssetBundlesWithVariant();

			// Get base bundle path
			string baseName = assetBundleName.Split('.')[0];
            // Lower is better: the index in activeVariants, int.MaxValue - 1 for a same-base
            // bundle whose variant is not active, and int.MaxValue while no same-base bundle has
            // been seen. Example: activeVariants {"hd","sd"} with bundles "ui.sd" and "ui.hd"
            // scores 1 and 0, so "ui.hd" is returned.
            int bestFit = int.MaxValue;
			int bestFitIndex = -1;
			// Loop all the assetBundles with variant to find the best fit variant asset.
			for (var i = 0; i < bundlesWithVariant.Length; i++)
			{
				string[] curSplit = bundlesWithVariant[i].Split('.');
				string curBaseName = curSplit[0];
				string curVariant = curSplit[1];

                if (curBaseName != baseName)
                    continue;
                int found = System.Array.IndexOf(activeVariants, curVariant);

                // If there is no active variant found. We still want to use the first 
                if (found == -1)
                    found = int.MaxValue - 1;

                // Strict less-than keeps the earliest bundle on ties, which is how the first
                // unmatched variant wins when none is active.
                if (found < bestFit)
                {
                    bestFit = found;
                    bestFitIndex = i;
                }
			}
			if (bestFit == int.MaxValue - 1)
			{
				Debug.LogWarning("Ambigious asset bundle variant chosen because there was no matching active variant: " + bundlesWithVariant[bestFitIndex]);
			}
			// With no same-base bundle the name passes through unchanged, so bundles without
			// variants keep their own name.
			if (bestFitIndex != -1)
			{
				return bundlesWithVariant[bestFitIndex];
			}
			else
			{
				return assetBundleName;
			}
		}
        static void TryStartLoadingLoop()
        {
            if (s_LoadingLoop == null)
            {
                s_LoadingLoop = CoroutineManager.StartCoroutine(LoadingLoopEnumerator());
            }
        }

        /// <summary>
        /// Handles one step of the front loader per frame: the first visit starts its downloads,
        /// later visits report progress and check isDone. A loader thus takes at least two frames,
        /// and loaders queued behind it wait even if their bundles are unrelated.
        /// </summary>
        static System.Collections.IEnumerator LoadingLoopEnumerator()
        {
            bool isError = false;

            while (s_Loaders.Count > 0)
            {
                AssetBundleLoader loader = s_Loaders[0];

                if (!loader.isDownloading)
                {
                    loader.Load();
                }
                else
                {

                    loader.OnLoading();
                    if (loader.isDone)
                    {
                        // One failed download fails the whole loader: its successful bundles are
                        // not copied, the rest of the queue is dropped and onFinish is skipped.
                        if (loader.isError)
                        {
                            isError = true;
                            if (onLoadingError != null) onLoadingError("loading asset error");
                            loader.Dispose();
                            s_Loaders.Clear();
                            break;
                        }
                        else
                        {
                            Debug.LogWarning("loader done :" + loader.assetBundleNames.Count + "===" + loader.isError);
                            // Only bundles without a request error are returned; names already
                            // loaded before Load started have no request here and keep their
                            // stored entry.
                            Dictionary<string, AssetBundle> bundles = loader.GetLoadedAssetBundles();
                            foreach (KeyValuePair<string, AssetBundle> elem in bundles)
                            {
                                s_LoadedAssetBundles[elem.Key] = elem.Value;
                            }
                            loader.Dispose();
                            s_Loaders.Remove(loader);
                        }
                    }
                }
                yield return null;
            }
            // Cleared before onFinish so a handler that queues more loads starts a new loop.
            s_LoadingLoop = null;
            if (!isError && onFinish != null) onFinish();
        }
        /// <summary>
        /// Downloads a set of bundles with one coroutine and one UnityWebRequest per bundle, keyed
        /// by download name. Its status properties read the requests, so they only reflect bundles
        /// whose coroutine has passed the cache wait.
        /// </summary>
        public class AssetBundleLoader : IStatusLoader, IDisposable
        {
            public Action<string> onError;
            public bool isDownloading { get; private set; }
            /// <summary>
            /// True as soon as any request reports an error, even while others are still running.
            /// </summary>
            public bool isError
            {
                get
                {
                    if (m_WWWs != null)
                    {
                        foreach (KeyValuePair<string, UnityWebRequest> elem in m_WWWs)
                        {
                            if (elem.Value.isError)
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Requests are only added once their coroutine has passed the cache wait, so the
            /// loader is not done while a started coroutine has yet to add its request. A loader
            /// that started none counts as done.
            /// </summary>
            public bool isDone
            {
                get
                {

                    if (m_WWWs != null)
                    {
                        if (m_WWWs.Count < m_Coroutines.Count) return false;
                        foreach (KeyValuePair<string, UnityWebRequest> elem in m_WWWs)
                        {
                            if (!elem.Value.isDone)
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                    return true;
                }
            }

            /// <summary>
            /// Mean downloadProgress over the requests created so far; e.g. two requests at 0.5 and
            /// 1.0 give 0.75. Requests still waiting on the cache are not counted, so the value can
            /// fall when they are added; with none it is 0.
            /// </summary>
            public float progress
            {
                get
                {
                    float p = 0;
                    if (m_WWWs != null && m_WWWs.Count > 0)
                    {
                        foreach (KeyValuePair<string, UnityWebRequest> elem in m_WWWs)
                        {
                            p += elem.Value.downloadProgress;
                        }
                        return p / m_WWWs.Count;
                    }
                    return 0;
                }
            }
            /// <summary>
            /// Exposes the live request map, not a copy; Dispose clears it.
            /// </summary>
            public Dictionary<string, UnityWebRequest> WWWs
            {
                get
                {
                    return m_WWWs;
                }
            }
            public List<string> assetBundleNames
            {
                get
                {
                    return m_AssetBundleNames;
                }
            }

            List<string> m_AssetBundleNames;

            bool m_LoadFromCache;

            Dictionary<string, UnityWebRequest> m_WWWs;

            Action<AssetBundleLoader> m_OnProgress;

            List<Coroutine> m_Coroutines;

            public AssetBundleLoader(string assetBundleName,
                bool loadFromCache,
                Action<AssetBundleLoader> progressCallback = null
            ) : this(new string[] { assetBundleName }, loadFromCache, progressCallback)
            {

            }
            /// <summary>
            /// The names are copied into a new list, so later changes to the caller's collection do
            /// not affect the loader.
            /// </summary>
            public AssetBundleLoader(IEnumerable<string> assetBundleNames,
                bool loadFromCache,
                Action<AssetBundleLoader> progressCallback = null)
            {
                m_Coroutines = new List<Coroutine>();
                m_WWWs = new Dictionary<string, UnityWebRequest>();
                m_AssetBundleNames = new List<string>(assetBundleNames);
                m_LoadFromCache = loadFromCache;
                m_OnProgress = progressCallback;
            }
            /// <summary>
            /// Returns null until isDone; after that, a map from each request without an error to
            /// its bundle.
            /// </summary>
            public Dictionary<string, AssetBundle> GetLoadedAssetBundles()
            {
                if (isDone)
                {
                    Dictionary<string, AssetBundle> result = new Dictionary<string, AssetBundle>();
                    foreach (KeyValuePair<string, UnityWebRequest> elem in m_WWWs)
                    {
                        if (!elem.Value.isError)
                        {
                            result.Add(elem.Key, DownloadHandlerAssetBundle.GetContent(elem.Value));
                        }
                    }
                    return result;
                }
                return null;
            }
            /// <summary>
            /// Called by the loading loop once per frame after Load; it only forwards to the
            /// progress callback.
            /// </summary>
            public void OnLoading()
            {
                if (m_OnProgress != null)
                    m_OnProgress(this);
            }
            /// <summary>
            /// Sets isDownloading first so the loading loop calls this only once. With a manifest,
            /// each requested name is remapped and its dependencies are added; Distinct then drops
            /// repeats, which also keeps m_WWWs.Add from meeting a duplicate key. Names already
            /// loaded get no coroutine, and the callback is called for each bundle that downloads
            /// without error.
            /// </summary>
            public void Load(Action<string, AssetBundle> callback = null)
            {
                isDownloading = true;
                List<string> downloadingAssetBundleNames = m_AssetBundleNames;
                if (s_AssetBundleManifest != null)
                {
                    downloadingAssetBundleNames = new List<string>();
                    for (int i = 0; i < m_AssetBundleNames.Count; i++)
                    {
                        string bundleName = RemapVariantName(m_AssetBundleNames[i]);
                        string[] dependentBundles = GetAllDependencies(bundleName);
                        downloadingAssetBundleNames.Add(bundleName);
                        downloadingAssetBundleNames.AddRange(dependentBundles);
                    }
                }
                downloadingAssetBundleNames = downloadingAssetBundleNames.Distinct().ToList();
                for (int i = 0; i < downloadingAssetBundleNames.Count; i++)
                {
                    if (!IsLoaded(downloadingAssetBundleNames[i]))
                    {
                        
                        m_Coroutines.Add( CoroutineManager.StartCoroutine(LoadingAssetBundleEnumerator(downloadingAssetBundleNames[i], m_LoadFromCache, callback)));
                    }
                }
            }

            System.Collections.IEnumerator LoadingAssetBundleEnumerator(string assetBundleName, bool loadFromCache,Action<string, AssetBundle> callback)
            {
                while (!Caching.ready)
                {
                    yield return null;
                }
                // baseDownloadingURL ends in a slash, so the name is appended directly.
                string url = baseDownloadingURL + assetBundleName;
                Debug.LogWarning("loader load url : " + url);

                UnityWebRequest download = null;
                // With the cache, the manifest hash selects the cached version and a CRC of 0
                // skips the checksum check; the manifest loader passes false because no manifest
                // exists yet.
                if (loadFromCache)
                {
                    download = UnityWebRequest.GetAssetBundle(url, s_AssetBundleManifest.GetAssetBundleHash(assetBundleName), 0);
                }
                else
                {
                    download = UnityWebRequest.GetAssetBundle(url);
                }
                // Added before Send so isDone counts this request and waits for it.
                m_WWWs.Add(assetBundleName, download);
                yield return download.Send();
                if (download.isError)
                {
                    Debug.LogError(download.error);
                    if (onError != null) onError(download.error);
                }
                else
                {
                    if (callback != null)
                        callback(assetBundleName, DownloadHandlerAssetBundle.GetContent(download));
                }
            }

            /// <summary>
            /// Coroutines are stopped before the requests are disposed. Clearing both lists makes
            /// isDone true and isError false afterwards.
            /// </summary>
            public void Dispose()
            {
                foreach(Coroutine c in m_Coroutines)
                {
                    CoroutineManager.StopCoroutine(c);
                }
                m_Coroutines.Clear();
                foreach (KeyValuePair<string, UnityWebRequest> elem in m_WWWs)
                {
                    elem.Value.Dispose();
                }
                m_WWWs.Clear();
            }
        }
	}
}
