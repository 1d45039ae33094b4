/*
 * Drives startup from localization setup to the main menu. Start runs setup, which loads fonts,
 * language, tips and the country table, and fetches the area code from geo data when none is
 * saved, before calling back. The callback sets the asset bundle URL and checks the host version.
 * A major.minor mismatch opens an update dialog that sends the player to the store and quits,
 * while a match starts the bundle download. A 30-second no-progress watchdog guards the download,
 * init and download errors show Retry/Cancel dialogs whose retry restarts that stage, and
 * finishing loads MainMenu.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class Patcher : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance returns the last Patcher to wake and is null before any has woken.
    /// </summary>
    private static Patcher instance;

    public static Patcher Instance
    {
        get
        {
            return instance;
        }
    }
    public string iOSAppStoreID = "YOUR_APP_STORE_ID";

    /// <summary>
    /// Filled from the geo data's ref_url only when the area code had to be fetched; otherwise it
    /// stays empty.
    /// </summary>
    public static String refUrl=string.Empty;
    /// <summary>
    /// Set false at each download start and true when all bundles finish; the watchdog reads it
    /// before reporting an error.
    /// </summary>
    private bool isLoadingFinished;
    /// <summary>
    /// Seconds without a change in the shown percent; OnLoadingAssetBundles resets it and the
    /// watchdog counts it up.
    /// </summary>
    private float timeCount;
    /// <summary>
    /// Handle of the running watchdog, kept so the finish and error paths can stop it.
    /// </summary>
    private Coroutine timeOutCoroutine;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The version check runs only after setup calls back, which may wait on the geo request.
        setup(() =>
        {
            ZalteVo.ZalteVoSettings.instance.assetBundleURL = FHHttpClient.instance.GetAssetBundleURL();
            this.UpdateLatestVersion();
        });
    }

    private void setup(System.Action callback)
    {
        ManualSingletonMono<FHLocalization>.instance.LoadFonts();
        ManualSingletonMono<FHLocalization>.instance.currLang = SavedSettings.instance.language;
        ManualSingletonMono<FHLocalization>.instance.SetLocale(ManualSingletonMono<FHLocalization>.instance.currLang);
        Singleton<ConfigManager>.instance.LoadTips();
        SingletonMono<FHLoadingManager>.instance.progressPanel.loading.text = SimpleLocalizeText.Get("DOWNLOADING...");
        SingletonMono<FHLoadingManager>.instance.progressPanel.RandomTip();
        SingletonMono<FHLoadingManager>.instance.logo.spriteName = SimpleLocalizeText.Get("FB_ui_logo_english");

        Singleton<ConfigManager>.instance.LoadCountry();

        // A saved area code skips the geo lookup; the lookup stores its result in
        // SavedSettings.areaCode, which this check reads.
        if (String.IsNullOrEmpty(SavedSettings.instance.areaCode))
        {
            GeoNetwork.GetGeoData((GeoData data) =>
            {
                SavedSettings.instance.areaCode = ConfigManager.configCountry.GetAreaByCountry(data.CountryCode);
                Debug.LogWarning("area code : " + SavedSettings.instance.areaCode);
                SingletonMono<FHPlayerProfile>.instance.AreaCode = SavedSettings.instance.areaCode;
                refUrl = data.ref_url;
                callback();
            });
        }
        else
        {
            SingletonMono<FHPlayerProfile>.instance.AreaCode = SavedSettings.instance.areaCode;
            callback();
        }
    }

    void ShowUpdateDialog(ZalteVo.VersionInfo latestVersionInfo)
    {
        // An empty store ID falls back to the game identifier before the store is opened.
        if (string.IsNullOrEmpty(latestVersionInfo.appStoreID))
        {
            latestVersionInfo.appStoreID = ZalteVo.ZalteVoSettings.instance.gameIdentifier;
        }

        string messageFormat = SimpleLocalizeText.Get("The latest version is {0}. Please update to play");
        string content = string.Format(messageFormat, latestVersionInfo.gameVersion);
        string caption = SimpleLocalizeText.Get("Notice");
        // Every dialog result opens the store and quits, so play cannot go on with an older
        // version.
        GUIMessageDialog.Show(
            delegate (FH.MessageBox.DialogResult r)
            {
                ZalteVo.VersionInfo.OpenStore(latestVersionInfo.appStoreID);
                Application.Quit();
                return true;
            }, content, caption);
    }

    void UpdateLatestVersion()
    {
        // The error handler, the 5-second timer and the version callback share these flags;
        // whichever fires first decides the outcome.
        bool isResponse = false;
        bool isTimeout = false;
        ZalteVo.VersionInfo.onError = (string error) =>
        {
            isResponse = true;
            SingletonMono<GuiManager>.instance.ShowError(500, (r) =>
            {
                if (r == FH.MessageBox.DialogResult.Retry)
                {
                    this.UpdateLatestVersion();
                }
                else
                {
                    FHUtils.CloseGame();
                }
                return true;
            }, SimpleLocalizeText.Get("Can not connect to Server, Please try againt later"), FH.MessageBox.MessageBoxButtons.RetryCancel, null);
        };
        // If neither a reply nor an error has arrived after 5 seconds, the timer marks a timeout
        // and routes it through the same error dialog.
        ZalteVo.CoroutineManager.InvokeCoroutine(() =>
        {
            if (!isResponse)
            {
                isTimeout = true;
                ZalteVo.VersionInfo.onError("time out");
            }
        }, 5f);
        ZalteVo.VersionInfo.GetVersionFromHost((ZalteVo.VersionInfo storeVersionInfo) =>
        {
            isResponse = true;

            // A reply after the timeout is dropped, since the error dialog is already up and its
            // retry starts a fresh check.
            if (isTimeout)
            {
                return;
            }
            Debug.LogWarning("store version :" + storeVersionInfo.gameVersion + "===" + ZalteVo.ZalteVoSettings.instance.gameVersion);

            // Only major.minor of the local version is compared, so the host must report that
            // form: local 1.4.7 becomes 1.4, a host value of 1.4 starts the download, and 1.5
            // shows the update dialog.
            if (storeVersionInfo.gameVersion != this.getCurrentVersion(ZalteVo.ZalteVoSettings.instance.gameVersion))
            {
                Debug.LogError(storeVersionInfo.gameVersion + "====" + ZalteVo.ZalteVoSettings.instance.gameVersion);
                this.ShowUpdateDialog(storeVersionInfo);
            }
            else
            {

                this.UpdateAssetBundle();
            }
        });
    }

    string getCurrentVersion(string gameVersion)
    {
        // Keeps the first two dot-separated parts, e.g. "2.0.13" gives "2.0"; input without a dot
        // gives one part, so splits[1] throws IndexOutOfRangeException.
        string[] splits = gameVersion.Split('.');
        return splits[0] + "." + splits[1];
    }

    public void UpdateAssetBundle()
    {
        Debug.LogWarning("Update AssetBundle");

        // The handlers are set before Init so that errors during init or loading reach this
        // Patcher.
        this.isLoadingFinished = false;
        ZalteVo.AssetBundleManager.onLoadingError = this.OnErrorWhenDownload;
        ZalteVo.AssetBundleManager.onInitError = this.OnErrorWhenInit;
        ZalteVo.AssetBundleManager.onFinish = this.OnFinishLoadingAssetBundles;
        ZalteVo.AssetBundleManager.Init(() =>
            {
                // The watchdog starts only once Init succeeds, so time spent in Init does not
                // count toward the 30 seconds.
                this.timeOutCoroutine = StartCoroutine(startTimeOutCounting());
                ZalteVo.AssetBundleManager.LoadAllAssetBundles(this.OnLoadingAssetBundles);
                
            });
    }
    /// <summary>
    /// This counts seconds of no progress. timeCount is reset in OnLoadingAssetBundles whenever the
    /// shown percent changes. After 30 seconds with no change and no finish, it reports a download
    /// error. Each watchdog run starts counting from zero.
    /// </summary>
    IEnumerator startTimeOutCounting()
    {
        this.timeCount = 0;
        while (this.timeCount < 30)
        {
            yield return new WaitForSeconds(1);
            this.timeCount += 1;
        }
        if (!isLoadingFinished)
        {
            OnErrorWhenDownload("error");
        }

    }
    /// <summary>
    /// Retry reruns the whole bundle update including Init, but only while Intro is the current
    /// scene; from any other scene it does nothing. Cancel closes the game.
    /// </summary>
    void OnErrorWhenInit(string error)
    {
        Debug.LogError("OnErrorWhenInit");
        SingletonMono<GuiManager>.instance.ShowError(500, (r) =>
        {
            if (r == FH.MessageBox.DialogResult.Retry)
            {
                if (SingletonMono<FHSceneManager>.instance.GetCurrentSceneName() == "Intro")
                {
                    Patcher.Instance.UpdateAssetBundle();
                }
            }
            else
            {
                FHUtils.CloseGame();
            }
            return true;
        }, SimpleLocalizeText.Get("Can not connect to Server, Please try againt later"), FH.MessageBox.MessageBoxButtons.RetryCancel, null);
    }

    void OnErrorWhenDownload(string error)
    {

        Debug.LogError("OnErrorWhenDownload");
        // The loaders still running are stopped, keeping the bundles they finished, so a retry asks
        // only for the bundles that are not loaded.
        ZalteVo.AssetBundleManager.StopCurrentLoaders();
        if (this.timeOutCoroutine != null)
        {
            StopCoroutine(this.timeOutCoroutine);
        }

        this.ShowTryDownloadingDialog();
    }

    void OnLoadingAssetBundles(ZalteVo.AssetBundleManager.AssetBundleLoader bundleLoader)
    {
        // The percent is truncated, e.g. progress 0.457 gives "45 %"; the watchdog resets only
        // when this text changes, so progress smaller than one whole percent does not count.
        string percentText = (((int)(bundleLoader.progress * 100)) + " %") + "";

        if (!SingletonMono<FHLoadingManager>.instance.progressPanel.percent.text.Equals(percentText))
        {
            this.timeCount = 0;
        }
        SingletonMono<FHLoadingManager>.instance.progressPanel.percent.text = ((int)(bundleLoader.progress * 100)) + " %";

        SingletonMono<FHLoadingManager>.instance.progressPanel.progress.value = bundleLoader.progress;
    }

    void OnFinishLoadingAssetBundles()
    {
        Debug.LogWarning("all bundle load finished : ");
        this.isLoadingFinished = true;
        if (this.timeOutCoroutine != null)
        {
            StopCoroutine(this.timeOutCoroutine);
        }
        // The gameresources bundle is required; without it the finish is treated as a download
        // error and the retry dialog appears.
        if (ZalteVo.AssetBundleManager.GetLoadedAssetBundle("gameresources"))
        {
            GameResources.assetBundle = ZalteVo.AssetBundleManager.GetLoadedAssetBundle("gameresources");
            SingletonMono<FHLoadingManager>.instance.LoadToScene("MainMenu");
            // The panel is reset to 0 % so it can show progress for the MainMenu load.
            SingletonMono<FHLoadingManager>.instance.progressPanel.loading.text = SimpleLocalizeText.Get("Loading");
            SingletonMono<FHLoadingManager>.instance.progressPanel.progress.value = 0;
            SingletonMono<FHLoadingManager>.instance.progressPanel.percent.text = "0 %";
        }
        else
        {
            OnErrorWhenDownload("error");
        }

    }

    /// <summary>
    /// Unlike the init-error retry, this one skips Init and asks again only for the bundles.
    /// </summary>
    private void ShowTryDownloadingDialog()
    {
        SingletonMono<GuiManager>.instance.ShowError(500, (r) =>
        {
            if (r == FH.MessageBox.DialogResult.Retry)
            {
                // The retry only acts if still in the Intro scene, and restarts the watchdog.
                if (SingletonMono<FHSceneManager>.instance.GetCurrentSceneName() == "Intro")
                {
                    this.timeOutCoroutine = StartCoroutine(startTimeOutCounting());
                    ZalteVo.AssetBundleManager.LoadAllAssetBundles(this.OnLoadingAssetBundles);
                }
            }
            else
            {
                FHUtils.CloseGame();
            }
            return true;
        }, SimpleLocalizeText.Get("Can not connect to Server, Please try againt later"), FH.MessageBox.MessageBoxButtons.RetryCancel, null);
    }
}
